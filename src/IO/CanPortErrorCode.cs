namespace Selvinex.IO
{
    /// <summary>
    /// Failures of CAN frame transfer and acceptance setup.
    /// </summary>
    internal enum CanPortErrorCode
    {
        SendFailed,
        ReceiveFailed,
        AcceptFailed
    }
}
