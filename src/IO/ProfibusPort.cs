namespace Selvinex.IO
{
    /// <summary>
    /// A cyclic port on a Profibus DP master card.
    /// </summary>
    internal abstract class ProfibusPort : CyclicPort
    {
        /// <summary>
        /// Communication port interface type.
        /// </summary>
        public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.Profibus;

        protected ProfibusPort(CommunicationPortInterfaceVendor vendor, string channel)
            : base(ProfibusPort.INTERFACE_TYPE, vendor, channel)
        {
        }

        /// <summary>
        /// Bus rate of the master in bits per second, 0 when the card reports an unknown code.
        /// </summary>
        public abstract uint GetBaudRate();

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static bool TryParse(string s, out ProfibusPort result)
        {
            result = null;

            HilscherProfibus hilscher;
            SiemensProfibus siemens;

            if (HilscherProfibus.TryParse(s, out hilscher))
                result = hilscher;
            else if (SiemensProfibus.TryParse(s, out siemens))
                result = siemens;

            return (null != result);
        }
    }
}
