/*
 * Holds a signed 16-bit parameter in two bytes, shown and stored as a plain decimal number. Number
 * exposes the value as a decimal for numeric use.
 */
using System;
using System.Text;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterInt16 : ConfigurationParameter, INumericValue
    {
        #region Storage

        public short Value
        {
            get
            {
                // Byte order follows the machine's endianness, as it does for
                // BitConverter.GetBytes in the setter.
                return BitConverter.ToInt16(this.Data, 0);
            }
            set
            {
                this.Data = BitConverter.GetBytes(value);
            }
        }

        public override string Text
        {
            get
            {
                return this.Value.ToString();
            }
            set
            {
                // Text outside -32768..32767 makes short.Parse throw OverflowException.
                this.Value = short.Parse(value);
            }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                // Only a length of exactly two bytes passes. Every short value is accepted, so
                // there is no InvalidValue case.
                if (this.Data.Length != 2)
                    return ConfigurationParameterDataValidity.WrongLength;
                return ConfigurationParameterDataValidity.Ok;
            }
        }

        #endregion
        #region INumericValue

        public decimal Number
        {
            get
            {
                return (decimal)this.Value;
            }
            set
            {
                // Convert.ToInt16 rounds to even, so 2.5 gives 2. It throws OverflowException
                // outside the short range.
                this.Value = Convert.ToInt16(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterInt16(this.Code, this.Read, this.Write,
                this.Group);
        }

        #endregion
    }
}
