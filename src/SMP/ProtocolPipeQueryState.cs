namespace Selvinex.SMP
{
    /// <summary>
    /// State of a query in the protocol pipe.
    /// </summary>
    internal enum ProtocolPipeQueryState
    {
    }
}
