/*
 * Stores a parameter as ASCII bytes and shows them as a string. Characters outside ASCII are
 * encoded as '?' by Encoding.ASCII, so they do not survive a round trip.
 */
using System.Text;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterAsciiString : ConfigurationParameter
    {
        public override string Text
        {
            get
            {
                // Data must be set first; a null array makes GetString throw.
                return Encoding.ASCII.GetString(this.Data);
            }
            set
            {
                this.Data = Encoding.ASCII.GetBytes(value);
            }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                // Any length counts as valid, and that includes an empty array.
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                return ConfigurationParameterDataValidity.Ok;
            }
        }
        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            // Only metadata is passed on; the base Clone copies Data afterwards.
            return new ParameterAsciiString(this.Code, this.Read, this.Write,
                this.Group);
        }
    }
}
