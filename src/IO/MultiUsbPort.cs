using System;
using System.Collections.Generic;
using Selvinex.Common;

namespace Selvinex.IO
{
    /// <summary>
    /// All the USB devices of one family present in the system, driven together as one port.
    /// </summary>
    internal class MultiUsbPort : CommunicationPort
    {
        /// <summary>
        /// Communication port interface type.
        /// </summary>
        public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.USB;

        /// <summary>
        /// Vendor of the communication port interface.
        /// </summary>
        public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Generic;

        /// <summary>
        /// Single device ports opened by the last Open, empty while the port is closed.
        /// </summary>
        public SingleUsbPort[] Ports { get; private set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="MultiUsbPort"/> class.
        /// </summary>
        /// <param name="channel">Device family served by this port.</param>
        public MultiUsbPort(MultiUsbPortInterfaceChannel channel)
            : base(MultiUsbPort.INTERFACE_TYPE, MultiUsbPort.INTERFACE_VENDOR, channel.ToString())
        {
            Ports = new SingleUsbPort[0];
        }

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static bool TryParse(string s, out MultiUsbPort result)
        {
            result = null;

            string[] words = Strings.GetWords(s);
            MultiUsbPortInterfaceChannel channel;

            // Three words: type, vendor and the device family name.
            if (words.Length == 3 &&
                words[0] == MultiUsbPort.INTERFACE_TYPE.ToString() &&
                words[1] == MultiUsbPort.INTERFACE_VENDOR.ToString() &&
                Enum.TryParse(words[2], out channel))
            {
                result = new MultiUsbPort(channel);
            }

            return (null != result);
        }

        /// <summary>
        /// Opens a port on each device of the family present now.
        /// </summary>
        protected override void OpenPort()
        {
            List<SingleUsbPort> ports = new List<SingleUsbPort>();

            for (int i = 0; i < Utils.ListDevices(SelvinexUsb.CLASS_GUID, true).Length; i++)
            {
                SelvinexUsb port = new SelvinexUsb((byte)i);
                port.Open();
                ports.Add(port);
            }

            Ports = ports.ToArray();
        }

        /// <summary>
        /// Closes every device port.
        /// </summary>
        protected override void ClosePort()
        {
            SingleUsbPort[] ports = Ports;

            Ports = new SingleUsbPort[0];
            Array.ForEach(ports, i => i.Close());
        }

        /// <summary>
        /// Flushes every device port.
        /// </summary>
        protected override void FlushPort()
        {
            Array.ForEach(Ports, i => i.Flush());
        }
    }
}
