namespace Selvinex.SMP
{
    /// <summary>
    /// What went wrong while talking to a module through a module connection.
    /// </summary>
    internal enum ModuleConnectionErrorCode
    {
        NoResponse,
        ErrorResponse,
        WrongLength,
        WrongCode,
        WrongUser,
        WrongPassword,
        ReadWithError,
        ReadNotProtocolCompliant,
        ResponseWithAnother,
        WrongDataType,
        WriteWithError,
        WriteNotProtocolCompliant
    }
}
