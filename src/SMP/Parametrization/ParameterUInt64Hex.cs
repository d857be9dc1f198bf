/*
 * Shows a 64-bit parameter as hexadecimal text. Storage keeps the inherited text form, so only
 * what users see and enter changes.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
    class ParameterUInt64Hex : ParameterUInt64
    {
        public ParameterUInt64Hex(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

        public override string Text
        {
            // Pads to 16 lowercase hex digits, so Value 255 gives 00000000000000ff.
            get { return String.Format("{0:x16}", Value); }
            // Every "0x" is stripped because the HexNumber style accepts no prefix; "1f" and
            // "0x1f" both give 31.
            set { Value = UInt64.Parse(value.Replace("0x", String.Empty), System.Globalization.NumberStyles.HexNumber); }
        }

        public override string Storage
        {
            // Goes through ParameterUInt64.Text and bypasses the hex override above.
            get { return base.Text; }
            set { base.Text = value; }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt64Hex(Code, Read, Write, Group);
        }
    }
}
