namespace Selvinex.IO
{
    /// <summary>
    /// Failures of a Siemens Profibus master port.
    /// </summary>
    internal enum SiemensProfibusErrorCode
    {
        MasterNotReady,
        SlaveNotReady,
        WriteDataTimeout,
        ReadDataTimeout,
        SetModeTimeout
    }
}
