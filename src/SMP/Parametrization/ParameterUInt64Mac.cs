/*
 * Treats a 64-bit parameter as a MAC address held in Data[7] down to Data[2], with the first
 * address byte at Data[7]. Mac converts between that byte range and PhysicalAddress. Text shows
 * and parses the colon-separated form through Mac, while Storage keeps the whole 64-bit value as
 * prefixed hex.
 */
using System;
using System.Net.NetworkInformation;

namespace Selvinex.SMP.Parametrization
{
    class ParameterUInt64Mac : ParameterUInt64
    {
        public ParameterUInt64Mac(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

        public PhysicalAddress Mac
        {
            get
            {
                return new PhysicalAddress(new byte[] { Data[7], Data[6], Data[5], Data[4], Data[3], Data[2] });
            }
            set
            {
                // Value is cleared before the six address bytes are written, so the two bytes they
                // leave out come from that reset.
                Value = 0;
                // The address needs at least six bytes or the indexing throws; any bytes past the
                // sixth are ignored.
                for (int i = 0; i < 6; ++i)
                {
                    // Order is reversed: address byte 0 goes to Data[7] and byte 5 to Data[2].
                    Data[7 - i] = value.GetAddressBytes()[i];
                }
            }
        }

        public override string Text
        {
            // Bytes 00,11,22,33,44,55 in Data[7] down to Data[2] print as 00:11:22:33:44:55, in
            // uppercase hex.
            get { return String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                Data[7], Data[6], Data[5], Data[4], Data[3], Data[2]); }
            // Parse expects separators or plain hex digits as PhysicalAddress allows; "0x" is
            // removed and colons become dashes first.
            set { Mac = PhysicalAddress.Parse(value.Replace("0x", String.Empty).Replace(':', '-')); }
        }

        public override string Storage
        {
            // Writes all eight bytes, including the two outside the address, as "0x" plus 16
            // lowercase digits.
            get { return String.Format("0x{0:x16}", Value); }
            set { Value = UInt64.Parse(value.Replace("0x", String.Empty), System.Globalization.NumberStyles.HexNumber); }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt64Mac(Code, Read, Write, Group);
        }
    }
}
