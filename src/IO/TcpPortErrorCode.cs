namespace Selvinex.IO
{
    /// <summary>
    /// Failures of a TCP port's link check.
    /// </summary>
    internal enum TcpPortErrorCode
    {
        CheckFailed
    }
}
