namespace Selvinex.SMP
{
    /// <summary>
    /// Errors of the Profibus protocol socket.
    /// </summary>
    internal enum ProfibusSocketErrorCode
    {
        NoSlaves,
        UnknownSlave,
        NoAcknowledge
    }
}
