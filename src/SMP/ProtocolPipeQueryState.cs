namespace Selvinex.SMP
{
    /// <summary>
    /// State of a query in the protocol pipe; the pipe waits while the state is at most Pending,
    /// so Pending (also the state of a new query) comes first.
    /// </summary>
    internal enum ProtocolPipeQueryState
    {
        Pending,
        Success,
        Timeout,
        Skip
    }
}
