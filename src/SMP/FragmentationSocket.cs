/*
 * Closes the port on deinitialization and checks whether a byte array forms a valid fragment,
 * judging by its first two bytes and its length.
 */
using Selvinex.IO;

namespace Selvinex.SMP
{
    internal abstract class FragmentationSocket : ProtocolSocket
    {
        protected FragmentationSocket(CommunicationPort port)
            : base(port)
        {
        }

        protected override void DeinitializeSocket()
        {
            if (Port.Active) Port.Close();
        }
        /// <summary>
        /// With limit 8, an 8-byte array [10, 0x84, …] passes. A 5-byte one fails, because 0x84 and
        /// 0x85 demand exactly the limit length.
        /// </summary>
        public static bool ValidFragment(byte[] data, int limit)
        {
            if (data.Length < 2) return false;
            if (data[0] == 0) return false;
            if (data.Length >= 3 && data[0] == 2) return true;
            if (data[1] == 0x84) return data[0] >= data.Length && data.Length == limit;
            if (data[1] == 0x85) return data[0] >= data.Length - 1 && data.Length == limit;
            if (data[1] == 0x86) return data[0] <= data.Length - 2;
            return data[0] <= data.Length - 1;
        }
    }
}
