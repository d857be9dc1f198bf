using Selvinex.Common;

namespace Selvinex.IO
{
    /// <summary>
    /// A Profibus DP slave diagnosis: station status 1 to 3, master address, ident number and
    /// any extended diagnosis after them.
    /// </summary>
    internal class ProfibusPortDiagnostics : CyclicPortDiagnostics
    {
        /// <summary>
        /// Smallest length of a diagnosis block in bytes.
        /// </summary>
        public const byte MIN_LENGTH = 6;

        public ProfibusPortSlaveState State { get; private set; }

        /// <summary>
        /// Takes length bytes from offset; a block shorter than MIN_LENGTH leaves State None.
        /// </summary>
        public ProfibusPortDiagnostics(byte[] data, int offset, int length)
            : base(Bytes.Extract(data, offset, length))
        {
            if (Data.Length >= MIN_LENGTH)
                State = (ProfibusPortSlaveState)(Data[0] | Data[1] << 8);
        }

        public override string ToString()
        {
            return Strings.WordSequence(State, base.ToString());
        }
    }
}
