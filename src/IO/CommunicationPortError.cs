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
        /// The message is the localized text of the code, followed by the port's name.
        /// </summary>
        public CommunicationPortError(System.Enum code, CommunicationPort port, System.Exception inner)
            : base(Common.Strings.WordSequence(Common.Localizer.GetString(code), port), inner)
        {
            Port = port;
        }

        /// <summary>
        /// Like the other constructor, with the name of the slave the operation addressed.
        /// </summary>
        public CommunicationPortError(System.Enum code, CommunicationPort port, string slave, System.Exception inner)
            : base(Common.Strings.WordSequence(Common.Localizer.GetString(code), port, slave), inner)
        {
            Port = port;
        }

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
