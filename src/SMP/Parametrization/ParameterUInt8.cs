/*
 * Holds a one-byte unsigned parameter. Value reads or replaces a single-byte Data array, and Text
 * and Number give decimal string and decimal number views of that byte.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
    class ParameterUInt8 : ConfigurationParameter, INumericValue
    {
        public ParameterUInt8(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_UINT8, code, read, write, group) { }

        public Byte Value
        {
            get { return Data[0]; }
            // Assigns a fresh one-byte array instead of writing into Data, so a null or
            // wrong-length buffer is replaced.
            set { Data = new byte[] { (Byte)value }; }
        }

        public override string Text
        {
            get { return Value.ToString(); }
            // Accepts decimal digits only; "256" or "-1" throws OverflowException.
            set { Value = Byte.Parse(value); }
        }

        public override ConfigurationParameter.DataValidity Validity
        {
            get
            {
                if (Data == null)
                    return DataValidity.NoData;

                // Any length other than one counts as wrong, including an empty array.
                if (Data.Length != 1)
                    return DataValidity.WrongLength;

                return DataValidity.Ok;
            }
        }

        public decimal Number
        {
            get
            {
                return Value;
            }
            set
            {
                // Convert.ToByte rounds to the nearest integer with ties to even, so 2.5 becomes
                // 2. It throws OverflowException outside 0 to 255.
                Value = Convert.ToByte(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt8(Code, Read, Write, Group);
        }
    }
}
