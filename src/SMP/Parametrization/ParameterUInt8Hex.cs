/*
 * Shows a one-byte parameter as two hex digits, while storage stays in the decimal form inherited
 * from ParameterUInt8.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
    class ParameterUInt8Hex : ParameterUInt8
    {
        public ParameterUInt8Hex(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

        public override string Text
        {
            // Value 10 gives 0a.
            get { return String.Format("{0:x2}", Value); }
            // The "0x" prefix is stripped because HexNumber rejects it; "ff" and "0xff" both give
            // 255.
            set { Value = Byte.Parse(value.Replace("0x", String.Empty), System.Globalization.NumberStyles.HexNumber); }
        }

        public override string Storage
        {
            // ParameterUInt8.Text writes the byte in decimal, so Value 10 is stored as "10", not
            // "0a".
            get { return base.Text; }
            set { base.Text = value; }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt8Hex(Code, Read, Write, Group);
        }
    }
}
