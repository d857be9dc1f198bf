using System;
using System.Globalization;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet einen ulong Wert. Die Darstellung erfolgt in Hex.
    /// Strings werden in Hex umgewaandelt und als Hex erwartet.
    /// Eine gueltige Laenge der Datenpaket ist 8 Bytes
    /// </summary>
    partial class ParameterUInt64Hex : ParameterUInt64
    {
        public override string Text
        {
            get { return string.Format(g.S.A.cd(2054005064), Value); }
            // A marker string is stripped before parsing, so input with or without it is accepted;
            // NumberStyles.HexNumber allows no sign.
            set { Value = ulong.Parse(value.Replace(g.S.A.cd(2054003545), string.Empty), NumberStyles.HexNumber); }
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
            return new ParameterUInt64Hex(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
