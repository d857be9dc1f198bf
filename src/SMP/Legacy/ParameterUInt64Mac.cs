/*
 * Presents an 8-byte integer parameter as a MAC address kept in Data[2] to Data[7] in reverse
 * order, with Data[0] and Data[1] left zero. Text shows and parses the address, while Storage
 * writes the whole integer as hex text. Both forms read and write the same Data.
 */
using System;
using System.Net.NetworkInformation;
using System.Globalization;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter das eine Mac-Adresse beinhaltet.
    /// Die Daten der Mac-Address sind in den hohen 6 Bytes der ulong untergebracht.
    /// Z.B: Data = [00][00][FF][EE][DD][CC][BB][AA] fuer AA-BB-CC-DD-EE-FF
    /// 
    /// Strings werden als HEX, ohne Trennzeichen, umgewandelt
    /// </summary>
    partial class ParameterUInt64Mac : ParameterUInt64
    {
        public PhysicalAddress Mac
        {
            get
            {
                // Data[7] holds the first address byte, so the bytes are copied backwards. For
                // example, [00][00][FF][EE][DD][CC][BB][AA] yields AA-BB-CC-DD-EE-FF.
                byte[] mac = new byte[6];
                mac[0] = Data[7];
                mac[1] = Data[6];
                mac[2] = Data[5];
                mac[3] = Data[4];
                mac[4] = Data[3];
                mac[5] = Data[2];
                return new PhysicalAddress(mac);
            }
            set
            {
                // Setting Value to 0 replaces Data with eight zero bytes, which clears the two
                // unused low bytes and gives the loop an array to write into. The address must
                // have at least six bytes, or the indexing throws.
                Value = 0;
                for (int i = 0; i < 6; i++)
                {
                    Data[7 - i] = value.GetAddressBytes()[i];
                }
            }
        }

        public override string Text
        {
            // The format arguments go out in address order, from Data[7] down to Data[2].
            get { return string.Format(g.S.A.cd(2054005112), Data[7], Data[6], Data[5], Data[4], Data[3], Data[2]); }
            set { Mac = PhysicalAddress.Parse(value.Replace(g.S.A.cd(2054005000), string.Empty)); }
        }

        public override string Storage
        {
            get { return string.Format(g.S.A.cd(2054005064), Value); }
            set { Value = ulong.Parse(value.Replace(g.S.A.cd(2054003545), string.Empty), NumberStyles.HexNumber); }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt64Mac(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
