/*
 * Drives a Windows serial port through direct kernel32 calls, as the SerialPort overrides
 * OpenPort, ClosePort, FlushPort, SendData and ReceiveData. TryParse rebuilds a port from four
 * words: type, vendor, COM number and baud rate. The constructor derives the channel name from the
 * COM number. OpenPort stores the handle that each other override then uses, so it has to run
 * first. The device is opened for overlapped I/O; each transfer reuses one NativeOverlapped field
 * per direction and blocks until its own operation ends.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;


using Selvinex.Common;
using Selvinex.Wrapping;


namespace Selvinex.IO {
    internal partial class GenericSerial : SerialPort {

        public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Generic;

        /// <summary>
        /// Placed before the COM number to form the channel name, and expected before the number in
        /// parsed text, so COM 3 becomes "COM3".
        /// </summary>
        private const System.String COM_PREFIX = "COM";

        /// <summary>
        /// Holds the device handle from OpenPort and stays IntPtr.Zero until then; the kernel32
        /// calls in the other overrides all use it.
        /// </summary>
        private System.IntPtr handle = System.IntPtr.Zero;

        /// <summary>
        /// Overlapped structures, one per direction, reused by every SendData or ReceiveData call;
        /// each call waits for its own operation to end before returning, so the structure is free
        /// for the next call.
        /// </summary>
        private NativeOverlapped write = new NativeOverlapped();
        private NativeOverlapped read = new NativeOverlapped();

        private System.Byte com = 0;
        public System.Byte Com { get { return com; } private set { com = value; } }

        /// <summary>
        /// The base receives the vendor, the channel name built from the number (com 3 gives
        /// "COM3") and the baud rate.
        /// </summary>
        public GenericSerial(System.Byte com, SerialPortBaudRate rate) : base(GenericSerial.INTERFACE_VENDOR, GenericSerial.COM_PREFIX + com, rate) {

            Com = com;
        }

        /// <summary>
        /// Accepts exactly four words as split by Strings.GetWords: the Serial type name, the
        /// Generic vendor name, "COM" followed by a number from 0 to 255, and a word that starts
        /// with BAUD_PREFIX. Any mismatch leaves result null, so the return value equals result !=
        /// null.
        /// </summary>
        public static System.Boolean TryParse(System.String s, out GenericSerial result) {
            
            result = null;

            System.String[] words = Strings.GetWords(s); if (words.Length == 4) {

                if (words[0] == CommunicationPortInterfaceType.Serial.ToString()) {

                    if (words[1] == CommunicationPortInterfaceVendor.Generic.ToString()) {

                        if (words[2].StartsWith(GenericSerial.COM_PREFIX)) {

                            if (System.Byte.TryParse(words[2].Substring(GenericSerial.COM_PREFIX.Length), out Byte com)) {

                                if (words[3].StartsWith(SerialPort.BAUD_PREFIX)) {

                                    // Drops the first character of the baud word and parses the
                                    // rest with Enum.TryParse, which accepts either a member name
                                    // or a numeric string.
                                    if (System.Enum.TryParse(words[3].Substring(1), out SerialPortBaudRate rate)) {

                                        result = new GenericSerial(com, rate);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return (result != null);
        }

        protected override void OpenPort() {

            // Opens the channel for reading and writing (0xC0000000), with no sharing, only if it
            // already exists (3), and for overlapped I/O (0x40000000), which SendData and
            // ReceiveData rely on when they wait for pending operations.
            handle = Kernel32.CreateFile(Channel, 0xC0000000u, 0, IntPtr.Zero, 3u, 0x40000000u, IntPtr.Zero);

            // An invalid handle (-1) means nothing was opened, so the else branch throws without
            // closing anything.
            if (handle.ToInt32() != -1) {

                Kernel32Dcb dcb = new Kernel32Dcb();
                // Starts from the driver's current settings, so fields not set below keep their
                // values.
                if (Kernel32.GetCommState(handle, ref dcb)) {

                    // Sets the baud rate from the numeric value of Rate, 8 data bits, one stop bit
                    // and no parity; Flags 0x01 sets only the binary-mode bit and clears every
                    // other DCB flag.
                    dcb.BaudRate = (UInt32)Rate;
                    dcb.ByteSize = 8;
                    dcb.StopBits = 0;
                    dcb.Parity = 0;
                    dcb.Flags = 0x01;

                    // All-zero timeouts mean no read or write timeouts are used; ReceiveData asks
                    // only for bytes already in the input queue, so its reads do not wait for data
                    // that has not arrived.
                    Kernel32CommTimeouts timeouts = new Kernel32CommTimeouts();

                    if (Kernel32.SetCommState(handle, ref dcb)) {

                        if (Kernel32.SetCommTimeouts(handle, ref timeouts)) {

                            // Event mask 1 is EV_RXCHAR, a character received.
                            if (Kernel32.SetCommMask(handle, 1u)) {

                                return;
                            }
                        }
                    }
                }

                // Every failed setup step lands here. The error code is read before CloseHandle,
                // because that call could replace the thread's last error, and the handle is
                // closed before the throw.
                Int32 code = Marshal.GetLastWin32Error();
                Kernel32.CloseHandle(handle);
                throw new Win32Exception(code);

            } else {

                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        protected override void ClosePort() {

            Kernel32CommStat stat;
            // Clears any pending error state on the port before the handle is closed.
            Kernel32.ClearCommError(handle, out _, out stat);
            Kernel32.CloseHandle(handle);
        }

        protected override void FlushPort() {

            Kernel32.FlushFileBuffers(handle);
            // FlushFileBuffers first waits for buffered output to be written; PurgeComm with 15
            // then aborts pending reads and writes and empties both driver queues.
            Kernel32.PurgeComm(handle, 15u);
        }

        protected override unsafe void SendData(System.Byte[] data) {

            // ClearCommError resets the port's error flags so I/O can proceed; if the call itself
            // fails, nothing is written and a Win32Exception carries its error.
            if (Kernel32.ClearCommError(handle, out UInt32 errors, out Kernel32CommStat stat)) {
                // A pending write goes on using the buffer and the overlapped structure after
                // WriteFile has returned, so both stay pinned until it has ended.
                fixed (Byte* buffer = data) fixed (NativeOverlapped* overlapped = &write) {
                    if (Kernel32.WriteFile(handle, data, (UInt32)data.Length, out UInt32 count, ref *overlapped)) {
                        return;
                    } else if (Marshal.GetLastWin32Error() == 997) {
                        if (Kernel32.GetOverlappedResult(handle, ref *overlapped, out _, true)) {
                            return;
                        } else {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    } else {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
            } else {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        protected override unsafe void ReceiveData(System.Int32 limit, out System.Byte[] data) {

            data = null;

            // The same call reports in stat.InQueue how many received bytes wait in the driver's
            // queue.
            if (Kernel32.ClearCommError(handle, out UInt32 errors, out Kernel32CommStat stat)) {

                // Reads no more than is queued and no more than limit; for example, 20 queued
                // bytes and a limit of 8 give 8. With nothing queued, data stays null and no read
                // is issued.
                UInt32 count = Math.Min(stat.InQueue, (UInt32)limit);
                if (count > 0) {

                    data = new Byte[count];
                    // A pending read fills the buffer and the overlapped structure after ReadFile
                    // has returned, so both stay pinned until it has ended.
                    fixed (Byte* buffer = data) fixed (NativeOverlapped* overlapped = &read) {
                        if (Kernel32.ReadFile(handle, data, (UInt32)data.Length, out count, ref *overlapped)) {

                            // A completed read may deliver fewer bytes than requested: none yields
                            // null, and a short count yields a copy trimmed to count (5 of 8 gives
                            // a 5-byte array).
                            if (count == 0) {
                                data = null;
                            } else if (count < data.Length) {
                                data = Bytes.Extract(data, 0, (Int32)count);
                            }
                        } else if (Marshal.GetLastWin32Error() == 997) {

                            // For a pending read, this waits for completion and applies the same
                            // null-or-trim rule to the final count.
                            if (Kernel32.GetOverlappedResult(handle, ref *overlapped, out count, true)) {

                                if (count == 0) {
                                    data = null;
                                } else if (count < data.Length) {
                                    data = Bytes.Extract(data, 0, (Int32)count);
                                }
                            } else {
                                throw new Win32Exception(Marshal.GetLastWin32Error());
                            }
                        } else {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                }
            } else {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Runs the COM scan on a TaskThread and returns its Result after Terminate(3000); if the
        /// scan has stored no list by then, the empty array Result starts with is returned.
        /// </summary>
        public static Byte[] Find() {

            GenericSerialScan thread = new GenericSerialScan(); thread.Launch(); thread.Terminate(3000);

            return thread.Result;
        }
    }
}
