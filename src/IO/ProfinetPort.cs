namespace Selvinex.IO
{
    /// <summary>
    /// A cyclic port on a Profinet IO controller card.
    /// </summary>
    internal abstract class ProfinetPort : CyclicPort
    {
        /// <summary>
        /// Communication port interface type.
        /// </summary>
        public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.Profinet;

        protected ProfinetPort(CommunicationPortInterfaceVendor vendor, string channel)
            : base(ProfinetPort.INTERFACE_TYPE, vendor, channel)
        {
        }

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static bool TryParse(string s, out ProfinetPort result)
        {
            result = null;

            HilscherProfinet hilscher;

            if (HilscherProfinet.TryParse(s, out hilscher))
                result = hilscher;

            return (null != result);
        }
    }
}
