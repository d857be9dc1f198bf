/*
 * Holds a configuration parameter whose payload is a 4-byte unsigned integer and converts it
 * between the raw Data bytes, decimal text and a decimal number. Every accessor reads or replaces
 * Data through Value, so Validity should be Ok before Value, Text or Number is read.
 */
using System;
using System.Text;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet einen uint Wert.
    /// Strings werden in Dezimal umgewaandelt.
    /// Eine gueltige Laenge der Datenpaket ist 4 Bytes
    /// </summary>
    partial class ParameterUInt32 : ConfigurationParameter, INumericValue
    {
        public uint Value
        {
            get
            {
                // Reads the first four bytes in machine byte order, and throws if Data is null or
                // shorter than four bytes.
                return BitConverter.ToUInt32(Data, 0);
            }

            set
            {
                Data = BitConverter.GetBytes(value);
            }
        }

        public override string Text
        {
            get { return Value.ToString(); }
            set { Value = uint.Parse(value); }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (Data == null) return ConfigurationParameterDataValidity.NoData;
                if (Data.Length != 4) return ConfigurationParameterDataValidity.WrongLength;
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
                // Convert.ToUInt32 rounds a fractional decimal to the nearest integer and throws
                // OverflowException below 0 or above uint.MaxValue.
                Value = Convert.ToUInt32(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt32(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
