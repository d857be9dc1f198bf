namespace Selvinex.IO
{
    /// <summary>
    /// Failures of data transfer through a single USB device.
    /// </summary>
    internal enum SingleUsbPortErrorCode
    {
        SendFailed,
        ReceiveFailed
    }
}
