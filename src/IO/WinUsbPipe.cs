/*
 * Wraps one USB device, opened by its Windows device path, as a byte pipe over its WinUSB bulk
 * endpoints. The constructor only parses the path; Open must run before any transfer, since it
 * opens the handles, reads the descriptors and picks the bulk IN and OUT pipes. With launch set, a
 * background task keeps reading the IN pipe into a shared 4096-byte buffer, and Receive drains
 * that buffer under a lock on it. Without launch, Receive reads the pipe directly. Close stops the
 * task before freeing both handles.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Threading;

using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
    /// <summary>
    /// Real-Time Library usb to (WinUsb-based) serial converter pipe.
    /// </summary>
    internal class WinUsbPipe : TaskThread
    {
        #region Constants
        /// <summary>
        /// Device hint for devices that can't set unique id's in firmware.
        /// </summary>
        internal const string DEVICE_PREFIX = "DEV";
        #endregion
        #region Fields
        /// <summary>
        /// File handle from CreateFile; Close releases it after the WinUSB handle.
        /// </summary>
        nint device;
        /// <summary>
        /// WinUSB interface handle that every pipe and descriptor call goes through.
        /// </summary>
        nint usb;
        WinusbPipeInformation output;
        WinusbPipeInformation input;
        /// <summary>
        /// Count of valid bytes at the start of buffer; the reader task appends at this offset and
        /// Receive removes from the front, both under a lock on buffer.
        /// </summary>
        int charge;
        /// <summary>
        /// Serves as the receive queue and the lock object, and also as scratch space for the
        /// device descriptor in Open before the reader starts.
        /// </summary>
        byte[] buffer = new byte[4096];
        #endregion
        #region Constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="path">device path.</param>
        public WinUsbPipe(string path)
        {
            Path = path;
            string[] tokens = path.Split('#');
            // The four hex digits after "vid_" give the vendor id, so "vid_1234" yields 0x1234;
            // the product id below is parsed the same way.
            Vid = UInt16.Parse(tokens[1].Substring(tokens[1].IndexOf("vid_", StringComparison.InvariantCultureIgnoreCase) + 4, 4), System.Globalization.NumberStyles.HexNumber);
            Pid = UInt16.Parse(tokens[1].Substring(tokens[1].IndexOf("pid_", StringComparison.InvariantCultureIgnoreCase) + 4, 4), System.Globalization.NumberStyles.HexNumber);
            Unique = tokens[2];
            Guid = Guid.Parse(tokens[3]);
        }
        #endregion
        #region Device Properties
        /// <summary>
        /// Gets a device path.
        /// </summary>
        public string Path { get; private set; }
        /// <summary>
        /// Gets a device vendor identifier.
        /// </summary>
        public ushort Vid { get; private set; }
        /// <summary>
        /// Gets a device product identifier.
        /// </summary>
        public ushort Pid { get; private set; }
        /// <summary>
        /// Gets a device unique identifier.
        /// </summary>
        public string Unique { get; private set; }
        /// <summary>
        /// Gets a device identification guid.
        /// </summary>
        public Guid Guid { get; private set; }
        /// <summary>
        /// Returns a reader-friendly description of the object. 
        /// </summary>
        /// <returns>Returns a reader-friendly description of the object. </returns>
        public override string ToString()
        {
            return Path;
        }
        #endregion
        #region Background Reader
        /// <summary>
        /// Background reception of incoming data.
        /// </summary>
        protected override void ExecuteTask()
        {
            charge = 0;
            // Sized from the IN pipe, which Open fills in before it launches this task.
            byte[] extraction = new byte[input.MaxPacketSize];
            while (!Terminating)
            {
                int room;
                bool lk = false;
                try
                {
                    System.Threading.Monitor.Enter(this.buffer, ref lk);
                    // Reads no more than one packet and no more than the free space; with charge
                    // 4050 and 64-byte packets, room is min(46, 64) = 46.
                    room = Math.Min(this.buffer.Length - charge, extraction.Length);
                }
                finally
                {
                    if (lk) System.Threading.Monitor.Exit(this.buffer);
                }
                if (room > 0)
                {
                    // Runs outside the lock so Receive can drain the buffer while this call waits
                    // on the device.
                    if (Winusb.WinUsb_ReadPipe(usb, input.Id, extraction, room, out room, System.IntPtr.Zero))
                    {
                        bool copyLock = false;
                        try
                        {
                            System.Threading.Monitor.Enter(this.buffer, ref copyLock);
                            Buffer.BlockCopy(extraction, 0, buffer, charge, room);
                            charge += room;
                        }
                        finally
                        {
                            if (copyLock) System.Threading.Monitor.Exit(this.buffer);
                        }
                    }
                    else if (Marshal.GetLastWin32Error() != 0x79)
                    {
                        Thread.Sleep(100);
                    }
                }
                else Thread.Sleep(0);
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="launch">whether to launch background data reception task.</param>
        public WinUsbPipeDeviceSummary Open(bool launch)
        {
            IntPtr fd, u;
            string path = Path;
            // A unique part like "DEV2" selects the device by position: the third path of the same
            // interface guid, or error 0x37 if fewer paths exist. If the text after the prefix is
            // not a byte, the stored path is used.
            if (Unique.StartsWith(DEVICE_PREFIX))
            {
                byte index;
                if (Byte.TryParse(Unique.Substring(3), out index))
                {
                    string[] paths = Utils.ListDevices(Guid, true);
                    if (paths.Length > index)
                    {
                        path = paths[index];
                    }
                    else throw new Win32Exception(0x37);
                }
            }
            // Exclusive access; the overlapped flag is what WinUsb_Initialize expects on the file
            // handle.
            device = fd = Kernel32.CreateFile(path, FileAccess.GenericRead | FileAccess.GenericWrite, FileShare.None,
                    IntPtr.Zero, FileMode.Open, FileAttributes.Overlapped, IntPtr.Zero);
            if (fd.ToInt32() == -1)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                if (!Winusb.WinUsb_Initialize(device, out usb))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                try
                {
                    int transferred;
                    if (!Winusb.WinUsb_GetDescriptor(usb, WinusbDescriptorType.DEVICE, 0, 0, buffer, buffer.Length, out transferred))
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    WinUsbPipeDeviceSummary summary = new WinUsbPipeDeviceSummary();
                    WinusbDeviceDescriptor descriptor = (WinusbDeviceDescriptor)Bytes.ToStructure(buffer, typeof(WinusbDeviceDescriptor));
                    summary.DeviceDescriptor = descriptor;
                    // Each name costs two string-descriptor requests; see GetStringDescriptor.
                    summary.ManufacturerName = GetStringDescriptor(summary.DeviceDescriptor.ManufacturerStringIndex);
                    summary.ProductName = GetStringDescriptor(summary.DeviceDescriptor.ProductStringIndex);
                    summary.SerialNumber = GetStringDescriptor(summary.DeviceDescriptor.SerialStringIndex);

                    WinusbInterfaceDescriptor idescr;
                    if (!Winusb.WinUsb_QueryInterfaceSettings(usb, 0, out idescr))
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    for (byte i = 0; i < idescr.EndPoints; i++)
                    {
                        WinusbPipeInformation pinfo;
                        if (Winusb.WinUsb_QueryPipe(usb, 0, i, out pinfo) &&
                            pinfo.Type == WinusbPipeType.Bulk)
                        {
                            int timeout;
                            // In USB endpoint addresses bit 7 marks IN, so ids below 0x80 are OUT
                            // pipes. If several bulk pipes share a direction, the last one queried
                            // is kept.
                            if (pinfo.Id < 0x80)
                            {
                                output = pinfo;
                                timeout = 1000;
                            }
                            else
                            {
                                input = pinfo;
                                timeout = 200;
                            }
                            // Transfer timeout in milliseconds as a 4-byte int: 1000 for OUT, 200
                            // for IN.
                            Winusb.WinUsb_SetPipePolicy(usb, pinfo.Id, WinusbPolicyType.PipeTransferTimeout, 4, BitConverter.GetBytes(timeout));
                            Winusb.WinUsb_SetPipePolicy(usb, pinfo.Id, WinusbPolicyType.RawIo, 1, BitConverter.GetBytes(true));
                        }
                    }
                    // Both pipe fields start with Id 0, so this fails with 0xE9 unless a bulk pipe
                    // was found in each direction.
                    if (output.Id == 0 || input.Id == 0)
                        throw new Win32Exception(0xE9);
                    byte[] extraction = new byte[input.MaxPacketSize];
                    // Drains stale data until a read fails, so the buffer and later Receive calls
                    // start empty.
                    while (Winusb.WinUsb_ReadPipe(usb, input.Id, extraction, extraction.Length, out transferred, System.IntPtr.Zero)) { }
                    if (launch)
                    {
                        // Waits for the task to report Running, so Receive reads from the buffer
                        // from its first call.
                        Launch();
                        while (!Running) Thread.Sleep(0);
                    }
                    return summary;
                }
                catch (Exception ex)
                {
                    // The inner handler frees the WinUSB handle and the outer one closes the file
                    // handle, so a failure at any step releases what was opened.
                    Winusb.WinUsb_Free(usb);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                Kernel32.CloseHandle(device);
                throw ex;
            }
        }
        /// <summary>
        /// Finalizes the connection.
        /// </summary>
        public void Close()
        {
            // The reader must stop before WinUsb_Free, or it would keep reading through a freed
            // handle.
            if (Running) { Terminate(1000); }
            Winusb.WinUsb_Free(usb); Kernel32.CloseHandle(device);
        }
        /// <summary>
        /// Flushes data in the incoming buffer.
        /// </summary>
        public void Flush()
        {
            byte[] available;
            // Takes up to 255 bytes per call and stops at the first call that returns nothing.
            // Without the reader, a read error other than 0x79 escapes as an exception.
            while (Receive(0xff, out available))
                System.Threading.Thread.Sleep(1);
        }
        /// <summary>
        /// Sends the specified data.
        /// </summary>
        /// <param name="data">data to send.</param>
        public void Send(byte[] data)
        {
            int todo = data.Length;
            while (todo > 0)
            {
                // Splits data into packet-sized writes: 150 bytes over 64-byte packets go as 64,
                // 64 and 22. Empty data sends nothing.
                byte[] extraction = Bytes.Extract(data, data.Length - todo, Math.Min(todo, output.MaxPacketSize));
                int transferred;
                if (!Winusb.WinUsb_WritePipe(usb, output.Id, extraction, extraction.Length, out transferred, System.IntPtr.Zero))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                todo -= extraction.Length;
            }
        }
        /// <summary>
        /// Receives the requested amount of data.
        /// </summary>
        /// <param name="limit">limit amount of data requested.</param>
        /// <param name="data">data received.</param>
        /// <returns>true if data was received; false otherwise.</returns>
        public bool Receive(int limit, out byte[] data)
        {
            data = null;
            if (Running)
            {
                lock (buffer)
                {
                    if (charge > 0)
                    {
                        // With charge 10 and limit 4, the first 4 bytes are returned, the other 6
                        // move to offset 0 and charge becomes 6.
                        data = Bytes.Extract(buffer, Math.Min(charge, limit));
                        Buffer.BlockCopy(buffer, data.Length, buffer, 0, charge = charge - data.Length);
                    }
                }
            }
            else
            {
                byte[] extraction = new byte[input.MaxPacketSize];
                int length;
                // The direct read asks for at most one packet and at most limit bytes. The out
                // argument then replaces length with the count actually read.
                if (Winusb.WinUsb_ReadPipe(usb, input.Id, extraction, length = Math.Min(extraction.Length, limit), out length, System.IntPtr.Zero))
                    data = Bytes.Extract(extraction, length);
                else if (Marshal.GetLastWin32Error() != 0x79)
                    throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return data != null;
        }
        /// <summary>
        /// Retrieves the String Descriptor at the specified index.
        /// </summary>
        /// <param name="index">index at which to retrieve the String Descriptor.</param>
        /// <returns>requested String Descriptor.</returns>
        public string GetStringDescriptor(byte index)
        {
            byte[] buffer = new byte[0xff];
            int transferred;
            // Under the USB standard, string index 0 lists the supported language ids, and its
            // bytes 2 and 3 hold the first one. That id is then used to fetch the requested
            // string.
            if (Winusb.WinUsb_GetDescriptor(usb, WinusbDescriptorType.STRING, 0, 0, buffer, buffer.Length, out transferred) &&
                Winusb.WinUsb_GetDescriptor(usb, WinusbDescriptorType.STRING, index, BitConverter.ToUInt16(buffer, 2), buffer, buffer.Length, out transferred))
            {
                // Skips the two header bytes (length and type) and decodes the remaining UTF-16
                // text.
                return Strings.FromUnicode(buffer, 2, transferred - 2);
            }
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }
        #endregion
    }
}
