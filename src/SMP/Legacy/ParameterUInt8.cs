/*
 * Holds a configuration parameter whose payload is a single byte and converts it between Data,
 * decimal text and a decimal number through Value.
 */
using System;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet einen byte Wert.
    /// Strings werden in Dezimal umgewaandelt.
    /// Eine gueltige Laenge der Datenpaket ist 1 Byte
    /// </summary>
    partial class ParameterUInt8 : ConfigurationParameter, INumericValue
    {
        public byte Value
        {
            get
            {
                // Throws if Data is null or empty, while Validity reports those same cases without
                // throwing.
                return Data[0];
            }
            set
            {
                // Replaces Data with a new one-byte array instead of writing into the old one, so
                // any extra bytes are discarded.
                Data = new byte[] { value };
            }
        }

        public override string Text
        {
            get { return Value.ToString(); }
            set { Value = byte.Parse(value); }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (Data == null) return ConfigurationParameterDataValidity.NoData;
                if (Data.Length != 1) return ConfigurationParameterDataValidity.WrongLength;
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
                // Convert.ToByte rounds a fractional decimal to the nearest integer and throws
                // OverflowException outside 0 to 255.
                Value = Convert.ToByte(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt8(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
