using System;
using System.Globalization;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet einen byte Wert. Die Darstellung erfolgt in Hex.
    /// Strings werden in Hex umgewaandelt und als Hex erwartet.
    /// Eine gueltige Laenge der Datenpaket ist 1 Byte
    /// </summary>
    partial class ParameterUInt8Hex : ParameterUInt8
    {
        public override string Text
        {
            get { return string.Format(g.S.A.cd(2054005040), Value); }
            // A marker string is stripped before parsing; the result must fit 0x00..0xFF or
            // byte.Parse throws.
            set { Value = byte.Parse(value.Replace(g.S.A.cd(2054003545), string.Empty), NumberStyles.HexNumber); }
        }

        public override string Storage
        {
            get
            {
                // Storage reuses the hex text, so saved and displayed forms are the same.
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt8Hex(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
