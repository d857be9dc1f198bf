namespace Selvinex.IO
{
    /// <summary>
    /// CAN bit rates; each value is the rate in bits per second.
    /// </summary>
    public enum CanPortBaudRate
    {
        KBaud50 = 50000,
        KBaud100 = 100000,
        KBaud125 = 125000,
        KBaud250 = 250000,
        KBaud500 = 500000,
        KBaud1000 = 1000000
    }
}
