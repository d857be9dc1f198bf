/*
 * Holds a configuration parameter whose payload is an 8-byte unsigned integer and converts it
 * between the raw Data bytes, decimal text and a decimal number. Subclasses reuse Value and the
 * length check for other text forms.
 */
using System;
using System.Text;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet einen ulong Wert.
    /// Strings werden in Dezimal umgewaandelt.
    /// Eine gueltige Laenge der Datenpaket ist 8 Bytes
    /// </summary>
    partial class ParameterUInt64 : ConfigurationParameter, INumericValue
    {
        public ulong Value
        {
            get
            {
                // Reads eight bytes in machine byte order, and throws if Data is null or shorter
                // than eight bytes.
                return BitConverter.ToUInt64(Data, 0);
            }
            set
            {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string Text
        {
            get { return Value.ToString(); }
            set { Value = ulong.Parse(value); }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (Data == null) return ConfigurationParameterDataValidity.NoData;
                if (Data.Length != 8) return ConfigurationParameterDataValidity.WrongLength;
                return ConfigurationParameterDataValidity.Ok;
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
                // Convert.ToUInt64 rounds a fractional decimal to the nearest integer and throws
                // OverflowException for negative values or values above ulong.MaxValue.
                Value = Convert.ToUInt64(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt64(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
