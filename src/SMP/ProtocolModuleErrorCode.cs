namespace Selvinex.SMP
{
    /// <summary>
    /// The protocol module error describes protocol-related and connection-related exceptions.
    /// </summary>
    /// <remarks>
    /// The error code is zero to guarantee compatibility with internal exeptions being translated into protocol module errors.
    /// Internal exeptions send a success datagram without protocol errors, transparent for the communication side.
    /// </remarks>
    internal enum ProtocolModuleErrorCode
    {
        /// <summary>
        /// NoResponse has the value 0, and each following member is one higher, in declaration
        /// order.
        /// </summary>
        NoResponse,
        ErrorResponse,
        NotProtocolCompliant,
        WrongLength,
        NotSupported,
        WrongIdentification,
        NoMessage
    }
}
