namespace Selvinex.IO
{
    /// <summary>
    /// Failures of the operations every communication port has.
    /// </summary>
    internal enum CommunicationPortErrorCode
    {
        OpenFailed,
        CloseFailed,
        FlushFailed
    }
}
