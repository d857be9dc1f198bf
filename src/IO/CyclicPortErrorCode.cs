namespace Selvinex.IO
{
    /// <summary>
    /// Failures of cyclic and acyclic slave data transfer.
    /// </summary>
    internal enum CyclicPortErrorCode
    {
        SendFailed,
        ReceiveFailed,
        WriteFailed,
        ReadFailed
    }
}
