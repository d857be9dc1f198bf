namespace Selvinex.IO
{
    /// <summary>
    /// Failures of an Advantech DAQ socket.
    /// </summary>
    internal enum AdvantechSocketErrorCode
    {
        InitializeFailed,
        DeinitializeFailed,
        SetDigitalFailed,
        GetDigitalFailed,
        SetAnalogFailed,
        GetAnalogFailed
    }
}
