namespace Selvinex.IO
{
    /// <summary>
    /// A slave on a Profibus DP bus, known by its station address.
    /// </summary>
    internal class ProfibusPortSlave : CyclicPortSlave
    {
        /// <summary>
        /// Profibus station address of the slave.
        /// </summary>
        public byte Address { get; private set; }

        protected ProfibusPortSlave(byte address, ushort ident, ushort outputLength, ushort outputOffset, ushort inputLength, ushort inputOffset)
            : base(address.ToString(), ident, outputLength, outputOffset, inputLength, inputOffset)
        {
            Address = address;
        }
    }
}
