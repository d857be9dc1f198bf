namespace Selvinex.IO
{
    /// <summary>
    /// An error that occurs whilst attempting to send information to a communication channel.
    /// </summary>
    internal class CommunicationPortError : Common.ErrorInfo
    {
        /// <summary>
        /// The port giving rise to the error.
        /// </summary>
        private CommunicationPort port;

        /// <summary>
        /// The port giving rise to the error.
        /// </summary>
        public CommunicationPort Port
        {
            // Records which port failed, so whoever catches the error can report it by name or
            // retry on that same port.
            get { return port; }
            private set { port = value; }
        }
    }
}
