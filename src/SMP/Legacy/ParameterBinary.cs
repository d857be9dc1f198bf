/*
 * Holds a parameter as raw bytes and shows it as hex text. Bytes.Parse reads the text form back
 * into bytes.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterBinary : ConfigurationParameter
    {
        public override string Text
        {
            get
            {
                // BitConverter writes hyphen-separated hex pairs, for example bytes 0x0A and 0x1B
                // give "0A-1B".
                return BitConverter.ToString(this.Data);
            }
            set
            {
                this.Data = Bytes.Parse(value);
            }
        }
        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                // Only a missing array is invalid; any length is accepted.
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                return ConfigurationParameterDataValidity.Ok;
            }
        }
        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            // Data is copied by the base Clone, not here.
            return new ParameterBinary(
                this.Code, this.Read, this.Write, this.Group);
        }
    }
}
