namespace Selvinex.IO
{
    /// <summary>
    /// Failures of a Hilscher Profinet controller port.
    /// </summary>
    internal enum HilscherProfinetErrorCode
    {
        UnsupportedFirmware,
        NoSlavesConfigured,
        TargetNotAvailable,
        WriteDataError,
        ReadDataError,
        AcyclicalErrorStatus,
        AcyclicQueryTimeout
    }
}
