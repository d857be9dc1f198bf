namespace Selvinex.SMP
{
    /// <summary>
    /// The action of a protocol socket that failed.
    /// </summary>
    internal enum ProtocolSocketErrorCode
    {
        InitializeFailed,
        DeinitializeFailed,
        ResetFailed,
        SendFailed,
        ReceiveFailed,
        QueryFailed
    }
}
