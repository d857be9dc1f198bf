using System;
using Selvinex.Common;

namespace Selvinex.IO
{
    /// <summary>
    /// Abstract communication level for a Selvinex object
    /// </summary>
    public abstract class SerialPort : FlowPort
    {
        /// <summary>
        /// Communication port interface type.
        /// </summary>
        public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.Serial;

        /// <summary>
        /// Bits per second (bps) baud rate prefix.
        /// </summary>
        protected const string BAUD_PREFIX = "@";

        private SerialPortBaudRate _rate;

        /// <summary>
        /// Initialize a serial port of a vendor's channel at a baud rate.
        /// </summary>
        protected SerialPort(CommunicationPortInterfaceVendor vendor, string channel, SerialPortBaudRate rate)
            : base(SerialPort.INTERFACE_TYPE, vendor, channel)
        {
            Rate = rate;
        }

        /// <summary>
        /// Baud rate in bits per second.
        /// </summary>
        public SerialPortBaudRate Rate
        {
            get { return _rate; }
            private set { _rate = value; }
        }

        /// <summary>
        /// Converts object to a string.
        /// </summary>
        /// <returns>String with good notation.</returns>
        public override string ToString()
        {
            // Appends the rate as "@" followed by its bps value, the same form that the derived
            // TryParse methods read back.
            return Strings.WordSequence(base.ToString(), SerialPort.BAUD_PREFIX + (int)Rate);
        }

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static bool TryParse(string s, out SerialPort result)
        {
            result = null;

            GenericSerial genericSer;
            SelvinexSerial selvinexSer;

            // The generic parser is tried first, and the Selvinex parser only when it fails.
            if (GenericSerial.TryParse(s, out genericSer))
                result = genericSer;
            else if (SelvinexSerial.TryParse(s, out selvinexSer))
                result = selvinexSer;

            return (null != result);
        }

        /// <summary>
        /// Calculates the time required for the communication port to transmit a specific amount of bytes.
        /// </summary>
        /// <param name="amount">Specific amount of bytes.</param>
        /// <returns>Processing time in milliseconds.</returns>
        public int TransferTime(int amount)
        {
            // Counts 10 bits per byte (8 data bits plus start and stop), times 1000 for
            // milliseconds; 100 bytes at 9600 bps take 1000000 / 9600 = 104 ms. Integer division
            // rounds down, and 10000 * amount overflows int above about 214 000 bytes.
            return (10000 * amount) / (int)Rate;
        }
    }
}
