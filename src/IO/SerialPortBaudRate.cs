namespace Selvinex.IO
{
    /// <summary>
    /// Serial baud rates; each value is the rate in bits per second.
    /// </summary>
    public enum SerialPortBaudRate
    {
        Baud9600 = 9600,
        Baud19200 = 19200,
        Baud38400 = 38400,
        Baud57600 = 57600,
        Baud115200 = 115200
    }
}
