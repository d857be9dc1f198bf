namespace Selvinex.IO
{
    /// <summary>
    /// Error state of a CAN controller on the bus.
    /// </summary>
    public enum CanPortBusState
    {
        Active,
        Warning,
        Passive,
        Off
    }
}
