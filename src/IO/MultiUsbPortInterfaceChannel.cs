namespace Selvinex.IO
{
    /// <summary>
    /// Device family that a multi USB port serves; the member name is the port's channel.
    /// </summary>
    internal enum MultiUsbPortInterfaceChannel
    {
        SELVINEX
    }
}
