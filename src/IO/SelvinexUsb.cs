using System;
using System.Collections.Generic;
using System.Linq;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
    /// <summary>
    /// USB communication for a Selvinex object
    /// </summary>
    internal class SelvinexUsb : SingleUsbPort
    {
        /// <summary>
        /// Vendor of the communication port interface.
        /// </summary>
        public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.SELVINEX;

        /// <summary>
        /// Hexadecimal constant for the vendor ID.
        /// </summary>
        private const ushort VID = 0x1CBE;

        /// <summary>
        /// Hexadecimal constant for the product ID.
        /// </summary>
        private const ushort PID = 0x0173;

        /// <summary>
        /// Communications channel for WinUsb.
        /// </summary>
        private WinUsbPipe pipe;

        /// <summary>
        /// GUID for <see cref="SelvinexUsb"/>.
        /// </summary>
        public static readonly Guid CLASS_GUID = new Guid("81964781-F372-44D8-89CC-C9C8D7C719F3");

        /// <summary>
        /// GUID for DFU devices.
        /// </summary>
        private static readonly Guid DFU_GUID = new Guid("01015456-DD9C-41F3-9FC4-9F195C01782B");

        /// <summary>
        /// Initialize a new instance of the <see cref="SelvinexUsb"/> class.
        /// </summary>
        /// <param name="usb">Index of the device among the present Selvinex USB devices.</param>
        public SelvinexUsb(byte usb)
            : this(SingleUsbPort.INDEX_PREFIX + usb)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="SelvinexUsb"/> class.
        /// </summary>
        /// <param name="serial">USB serial number of the device.</param>
        public SelvinexUsb(string serial)
            : base(INTERFACE_VENDOR, string.Format(@"\\?\USB#{0}{1:X4}{2}{3:X4}#{4}#{{{5}}}", "VID_", VID, "&PID_", PID, serial, CLASS_GUID))
        {
            pipe = new WinUsbPipe(Path);
        }

        /// <summary>
        /// True in order to recognize a device in bootloader mode.
        /// </summary>
        public bool IsDfuInstalled
        {
            // Builds the device path from VID, PID, serial number and DFU_GUID, with VID and PID
            // as four uppercase hex digits, and compares without regard to case, so the device
            // counts as in bootloader mode only if that exact path is listed.
            get { return Array.Exists(Utils.ListDevices(DFU_GUID, false), delegate(string i) { return i.Equals(string.Format(@"\\?\USB#{0}{1:X4}{2}{3:X4}#{4}#{{{5}}}", "VID_", VID, "&PID_", PID, Summary.SerialNumber, DFU_GUID), StringComparison.InvariantCultureIgnoreCase); }); }
        }

        /// <summary>
        /// Convert a string representation of an instance to its object form.
        /// </summary>
        /// <param name="s">The string representation to convert.</param>
        /// <param name="result">Object form of the string representation or a null reference.</param>
        public static new bool TryParse(string s, out SelvinexUsb result)
        {
            result = null;

            string[] words = Strings.GetWords(s);

            // A USB description has three words: type, vendor, and either an index or a serial
            // number.
            if (words.Length == 3)
                if (words[0] == CommunicationPortInterfaceType.USB.ToString() && words[1] == CommunicationPortInterfaceVendor.SELVINEX.ToString())
                {
                    byte usb;

                    // Substring(3) assumes INDEX_PREFIX is three characters; a third word that is
                    // not a valid index is taken as a serial number instead.
                    if (words[2].StartsWith(SingleUsbPort.INDEX_PREFIX) && byte.TryParse(words[2].Substring(3), out usb))
                        result = new SelvinexUsb(usb);
                    else
                        result = new SelvinexUsb(words[2]);
                }

            return (null != result);
        }

        /// <summary>
        /// Prepare for WinUsb transmissions.
        /// </summary>
        protected override WinUsbPipeDeviceSummary OpenUsb()
        {
            return pipe.Open(true);
        }

        /// <summary>
        /// Cease WinUsb transmissions.
        /// </summary>
        protected override void ClosePort()
        {
            pipe.Close();
        }

        /// <summary>
        /// Flushes any WinUsb transmissions.
        /// </summary>
        protected override void FlushPort()
        {
            pipe.Flush();
        }

        /// <summary>
        /// Sends data through WinUsb.
        /// </summary>
        /// <param name="data">Bytes to send</param>
        protected override void SendData(byte[] data)
        {
            pipe.Send(data);
        }

        /// <summary>
        /// Receives a limited amount of bytes from WinUsb.
        /// </summary>
        /// <param name="limit">The limit in the size of the last-in array.</param>
        /// <param name="data">Fetched data.</param>
        protected override void ReceiveData(int limit, out byte[] data)
        {
            pipe.Receive(limit, out data);
        }

        /// <summary>
        /// Pauses for data self-transfer callback if possible. (Optional)
        /// </summary>
        /// <param name="duration">A specified number of seconds till timeout.</param>
        /// <param name="handle">Handle to the opened device object.</param>
        /// <returns>True in order to proceed with the self-transfer operation and false in case of a timeout.</returns>
        public bool EnterDfuMode(int duration, out IntPtr handle)
        {
            // The DFU library must be initialised before any device can be opened through it.
            Lmdfu.Assert(Lmdfu.LMDFUInit());

            // The DFU interface path is found by swapping CLASS_GUID for DFU_GUID in this port's
            // path; if no listed path matches, index is -1 and is passed to the open call
            // unchanged.
            int index = Array.FindIndex(Utils.ListDevices(DFU_GUID, true), delegate(string i) { return i.Equals(Path.Replace(@"\{0}#", @"\{0}#").Replace(SelvinexUsb.CLASS_GUID.ToString(), DFU_GUID.ToString()), StringComparison.InvariantCultureIgnoreCase); });
            LmdfuDeviceInfo info;

            Lmdfu.Assert(Lmdfu.LMDFUDeviceOpen(index, out info, out handle));

            // A device that is already in bootloader mode needs no switch, and its handle is
            // returned as is.
            if (info.DfuMode) // Already in a bootloader state?
                return true;

            Lmdfu.Assert(Lmdfu.LMDFUModeSwitch(handle));

            DateTime start = DateTime.Now;
            DateTime limit = start.AddSeconds(duration);

            do
            {
                // Each retry reopens the device, since after a mode switch it reattaches; the
                // first successful open decides the result, and the loop does not retry if that
                // open reports it is not yet in DFU mode.
                if (Lmdfu.LMDFUDeviceOpen(index, out info, out handle) == LmdfuReturnCode.OK)
                    return info.DfuMode; // Switch was successful?

                // Polls once a second, so with duration 5 there are about five to six attempts
                // before giving up.
                System.Threading.Thread.Sleep(1000);
            }
            while (limit > DateTime.Now);

            return false;
        }

        /// <summary>
        /// Finds all the Selvinex USB devices currently in the system.
        /// </summary>
        /// <returns>USB serial numbers.</returns>
        public static string[] Find()
        {
            SelvinexUsbScan scanner = new SelvinexUsbScan();

            scanner.Launch();
            // Like the serial scan, a scan still running after 3000 ms leaves Result as an empty
            // array.
            scanner.Terminate(3000);

            return scanner.Result;
        }
    }

    internal class SelvinexUsbScan : TaskThread
    {
        public string[] Result = new string[0];

        public SelvinexUsbScan()
        {}

        protected override void ExecuteTask()
        {
            Result = GetAvailable();
        }

        public static string[] GetAvailable()
        {
            List<string> result = new List<string>();

            foreach (string path in Utils.ListDevices(SelvinexUsb.CLASS_GUID, true))
            {
                ushort vid, pid;
                string serialnum;
                Guid classGuid;

                // Paths that cannot be split into VID, PID, serial number and class GUID are left
                // out.
                if (SingleUsbPort.SplitPath(path, out vid, out pid, out serialnum, out classGuid))
                    result.Add(serialnum);
            }

            return result.ToArray();
        }
    }
}
