using System;
using System.Collections.Generic;
using System.Linq;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
    /// <summary>
    /// Cable commuinication for a Selvinex configurator
    /// </summary>
    internal class SelvinexSerial : SerialPort
    {
        /// <summary>
        /// Vendor of the communication port interface.
        /// </summary>
        public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.SELVINEX;

        /// <summary>
        /// Identifier prefix for Selvinex USB interface.
        /// </summary>
        private const string USB_PREFIX = "USB";

        /// <summary>
        /// USB identifier.
        /// </summary>
        public const ushort SELVINEX_PID = 41537;

        /// <summary>
        /// Underlying <see cref="FtdiDevice"/> object.
        /// </summary>
        private FtdiDevice device;

        /// <summary>
        /// Initialize a new instance of the <see cref="SelvinexSerial"/> class.
        /// </summary>
        /// <param name="usb">USB is the index of an object's FTDI interface.</param>
        /// <param name="rate">Baud rate expressed in bits per second (bps).</param>
        public SelvinexSerial(byte usb, SerialPortBaudRate rate)
            : base(CommunicationPortInterfaceVendor.SELVINEX, SelvinexSerial.USB_PREFIX + usb, rate)
        {
            device = new FtdiDevice(usb);
        }

        /// <summary>
        /// Index of an object's FTDI interface.
        /// </summary>
        public byte Usb
        {
            get { return device.Index; }
        }

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static new bool TryParse(string s, out SelvinexSerial result)
        {
            result = null;

            string[] words = Strings.GetWords(s);

            // A serial description has exactly four words: type, vendor, USB index and baud rate;
            // any other count fails without throwing.
            if (words.Length == 4)
            {
                byte usb;
                SerialPortBaudRate rate;

                if (words[0] == CommunicationPortInterfaceType.Serial.ToString() &&
                    words[1] == CommunicationPortInterfaceVendor.SELVINEX.ToString() &&
                    words[2].StartsWith(SelvinexSerial.USB_PREFIX) &&
                    byte.TryParse(words[2].Substring(3), out usb) &&
                    words[3].StartsWith(SerialPort.BAUD_PREFIX) &&
                    Enum.TryParse(words[3].Substring(1), out rate))
                {
                    result = new SelvinexSerial(usb, rate);
                }
            }

            return (null != result);
        }

        /// <summary>
        /// Prepare for serial interface transmissions.
        /// </summary>
        protected override void OpenPort()
        {
            // A device at this index that is not an Selvinex cable is closed again and reported as
            // not found, so a generic FTDI cable is never driven as an Selvinex link.
            if (device.Open().Pid != SelvinexSerial.SELVINEX_PID)
            {
                device.Close();
                Ftd2xx.Assert(Ftd2xxReturnCode.DeviceNotFound);
            }

            // Parameters are applied only after the identity check, so a foreign device is never
            // reconfigured.
            device.SetCommunicationParameters((uint)Rate, 8, 0, 0, 1, 1000);
        }

        /// <summary>
        /// Cease serial interface transmissions.
        /// </summary>
        protected override void ClosePort()
        {
            device.Close();
        }

        /// <summary>
        /// Flushes any interface transmissions.
        /// </summary>
        protected override void FlushPort()
        {
            device.Flush();
        }

        /// <summary>
        /// Sends data through the serial interface.
        /// </summary>
        /// <param name="data">Bytes to send</param>
        protected override void SendData(byte[] data)
        {
            device.Send(data);
        }

        /// <summary>
        /// Receives a limited amount of bytes from the serial interface.
        /// </summary>
        /// <param name="limit">The limit in the size of the last-in array.</param>
        /// <param name="data">Fetched data.</param>
        protected override void ReceiveData(int limit, out byte[] data)
        {
            device.Receive(limit, out data);
        }

        /// <summary>
        /// Finds all the USB cables currently available in the system.
        /// </summary>
        /// <returns>USB identifiers.</returns>
        public static byte[] Find()
        {
            SelvinexSerialScan scanner = new SelvinexSerialScan();

            scanner.Launch();
            // The scan runs on its own thread and is given 3000 ms; if it has not finished, Result
            // is still the empty array it started with.
            scanner.Terminate(3000);

            return scanner.Result;
        }
   }

    internal class SelvinexSerialScan : TaskThread
    {
        /// <summary>
        /// Starts empty so a caller reading it after a timed-out scan gets no devices rather than
        /// null.
        /// </summary>
        public byte[] Result = new byte[0];

        public SelvinexSerialScan()
        {}

        protected override void ExecuteTask()
        {
            Result = GetAvailable();
        }

        public static byte[] GetAvailable()
        {
            List<byte> result = new List<byte>();

            // Only cables reporting SELVINEX_PID are kept; other FTDI devices on the system are
            // skipped.
            foreach (FtdiDeviceSummary device in FtdiDevice.GetDeviceList())
                if (device.Pid == SelvinexSerial.SELVINEX_PID) // Is Selvinex cable?
                    result.Add(device.Index);

            return result.ToArray();
        }
    }
}
