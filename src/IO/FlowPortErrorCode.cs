namespace Selvinex.IO
{
    /// <summary>
    /// Failures of raw data streaming through a flow port.
    /// </summary>
    internal enum FlowPortErrorCode
    {
        SendFailed,
        ReceiveFailed
    }
}
