/*
 * Runs a PROFIBUS board through the Cif32dll wrapper as a ProfibusPort. OpenCyclicPort opens the
 * driver and board, builds one HilscherProfibusSlave per configured station from board-reported
 * data, warm-resets the board into Operate and takes a first input image. After that, SendData and
 * ReceiveData exchange each slave's output and input areas, and ReceiveData also tracks per-slave
 * diagnostics. WriteData, ReadData, GetBaudRate and the slave setup all go through BoardQuery's
 * request-reply messages, matched by the shared counter field. ClosePort exits the board and
 * closes the driver that OpenCyclicPort opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;


using Selvinex.Common;
using Selvinex.Wrapping;


namespace Selvinex.IO {
    internal partial class HilscherProfibus : ProfibusPort {

        public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Hilscher;

        private const System.String CARD_PREFIX = "Card";

        /// <summary>
        /// Sequence number of the last BoardQuery request; it is shared by all queries on this
        /// instance and matches each reply to its request.
        /// </summary>
        private System.Byte counter = 0;

        private System.Byte card = 0;
        public System.Byte Card { get { return card; } private set { card = value; } }

        public HilscherProfibus(System.Byte card) : base(HilscherProfibus.INTERFACE_VENDOR, HilscherProfibus.CARD_PREFIX + card) {

            Card = card;
        }

        /// <summary>
        /// Accepts exactly three words: the Profibus type name, the Hilscher vendor name and "Card"
        /// followed by a number from 0 to 255, so "Card1" gives card 1. Anything else returns false
        /// with result null.
        /// </summary>
        public static System.Boolean TryParse(System.String s, out HilscherProfibus result) {

            result = null;

            System.String[] words = Strings.GetWords(s); if (words.Length == 3) {

                if (words[0] == CommunicationPortInterfaceType.Profibus.ToString()) {

                    if (words[1] == CommunicationPortInterfaceVendor.Hilscher.ToString()) {

                        if (words[2].StartsWith(HilscherProfibus.CARD_PREFIX)) {

                            if (System.Byte.TryParse(words[2].Substring(HilscherProfibus.CARD_PREFIX.Length), out System.Byte card)) {

                                result = new HilscherProfibus(card);
                            }
                        }
                    }
                }
            }

            return (result != null);
        }

        protected override CyclicPortSlave[] OpenCyclicPort() {

            List<HilscherProfibusSlave> result = new List<HilscherProfibusSlave>();

            // Order matters: the driver is opened, then the board is initialised and the host
            // marked ready, before the task state is read; each step passes through
            // Cif32dll.Assert.
            Cif32dll.Assert(Cif32dll.DevOpenDriver(0));
            Cif32dll.Assert(Cif32dll.DevInitBoard(Card, IntPtr.Zero));
            Cif32dll.Assert(Cif32dll.DevSetHostState(Card, Cif32dllHostState.Ready, 0));

            Cif32dllDpmState task;
            Cif32dll.Assert(Cif32dll.DevGetTaskState(Card, Cif32dllTaskNumber.System, (UInt16)Marshal.SizeOf(typeof(Cif32dllDpmState)), out task));

            // Configurations is a bit field over station addresses 1 to 126: address / 8 selects
            // the byte and address % 8 the bit, so address 10 tests bit 2 (mask 4) of byte 1.
            for (Byte address = 1; address <= 126; address++) {

                if ((task.Configurations[(address / 8)] & 1 << (address % 8)) != 0) {

                    // Command 15 with the station address returns the data parsed below: a module
                    // count at index 125, then five bytes per module from index 126.
                    Byte[] arguments; arguments = new Byte[] { address }; Byte[] identifier = BoardQuery(15, arguments);

                    Byte outaddr = 0, outofst = 0, inaddr = 0, inofst = 0;
                    // For a module whose first byte has bit 32 set, its second and fifth bytes
                    // become the output address and length arguments; bit 16 does the same for
                    // input. When several modules match, the last one wins, and a slave with no
                    // match keeps zeros.
                    for (Byte module = 0; module < identifier[125]; module++) {
                        if ((identifier[5 * module + 126] & 32) != 0) {
                            outaddr = identifier[5 * module + 127]; outofst = identifier[5 * module + 130];
                        }
                        if ((identifier[5 * module + 126] & 16) != 0) {
                            inaddr = identifier[5 * module + 127]; inofst = identifier[5 * module + 130];
                        }
                    }

                    // The ident number is read big-endian from bytes 9 and 10, so 0x12 and 0x34
                    // give 0x1234.
                    result.Add(new HilscherProfibusSlave(address, (UInt16)(identifier[9] << 8 | identifier[10]), outaddr, outofst, inaddr, inofst));
                }
            }

            Cif32dllDpmSetup setup = new Cif32dllDpmSetup();
            setup.Mode = Cif32dllProcessMode.BufferedTransferHostControlled;
            setup.Watchdog = 1000;
            Cif32dll.Assert(Cif32dll.DevPutTaskParameter(Card, Cif32dllTaskNumber.System, (UInt16)Marshal.SizeOf(typeof(Cif32dllDpmSetup)), ref setup));

            // Allows 8 seconds for the warm reset to bring the system task into Operate. The do
            // body reads a fresh state before each test, so the pre-reset state is never checked.
            // It polls every 100 ms until Operate, or throws TimeoutException once the deadline
            // passes.
            DateTime start = DateTime.Now; DateTime stop = start.AddSeconds(8);
            Cif32dll.Assert(Cif32dll.DevReset(Card, Cif32dllResetMode.Warm, 8000));
            do {
                if (stop > DateTime.Now) {
                    Thread.Sleep(100); Cif32dll.Assert(Cif32dll.DevGetTaskState(Card, Cif32dllTaskNumber.System, (UInt16)Marshal.SizeOf(typeof(Cif32dllDpmState)), out task));
                } else {
                    throw new TimeoutException();
                }
            } while (task.Mode != Cif32dllOperationMode.Operate);

            foreach (HilscherProfibusSlave slave in result) {

                // Takes an initial input image for each slave with inputs: the return code of the
                // first exchange is ignored, and only a zero result from the second, 1 ms later,
                // sets Input from the buffer.
                if (slave.InputLength > 0) {

                    Cif32dll.DevExchangeIO(Card, 0, 0, null, slave.InputOffset, slave.InputLength, slave.Buffer, 0);
                    Thread.Sleep(1);
                    if (Cif32dll.DevExchangeIO(Card, 0, 0, null, slave.InputOffset, slave.InputLength, slave.Buffer, 0) == 0) {

                        slave.Input = Bytes.Extract(slave.Buffer, (Int32)slave.InputLength);
                    }
                }
            }

            return result.ToArray();
        }

        protected override void ClosePort() {

            Cif32dll.Assert(Cif32dll.DevExitBoard(Card));
            Cif32dll.Assert(Cif32dll.DevCloseDriver(0));
        }

        protected override void SendData(CyclicPortSlave slave, System.Byte[] data) {

            // A failed output exchange marks the host ready again and retries once; the retry's
            // result goes through Assert.
            if (Cif32dll.DevExchangeIO(Card, slave.OutputOffset, (UInt16)data.Length, data, 0, 0, null, 100) != 0) {

                Cif32dll.DevSetHostState(Card, Cif32dllHostState.Ready, 0); Cif32dll.Assert(Cif32dll.DevExchangeIO(Card, slave.OutputOffset, (UInt16)data.Length, data, 0, 0, null, 100));
            }
        }

        protected override void ReceiveData(CyclicPortSlave slave, out System.Byte[] data, out CyclicPortDiagnostics diagnostics) {

            data = null;
            diagnostics = null;

            Cif32dllDpmState state; Cif32dll.Assert(Cif32dll.DevGetTaskState(Card, Cif32dllTaskNumber.System, (UInt16)Marshal.SizeOf(typeof(Cif32dllDpmState)), out state));

            // Outside Operate nothing is read and both outputs stay null.
            if (state.Mode == Cif32dllOperationMode.Operate) {

                // Operations and Diagnostics are bit fields indexed like Configurations: byte
                // address / 8, bit address % 8.
                Boolean isSlavePresent = ((state.Operations[(((HilscherProfibusSlave)slave).Address / 8)] & (1 << (((HilscherProfibusSlave)slave).Address % 8))) != 0);

                if ((state.Diagnostics[(((HilscherProfibusSlave)slave).Address / 8)] & (1 << (((HilscherProfibusSlave)slave).Address % 8))) != 0) {

                    // Diagnostics are fetched when the board flags them and the slave is present,
                    // has no stored diagnostics yet, or was not last reported as NonExistent, so a
                    // slave known to be absent is not queried again each cycle.
                    if (isSlavePresent || (((HilscherProfibusSlave)slave).Diagnostics == null) || ((((HilscherProfibusSlave)slave).Diagnostics.State & ProfibusPortSlaveState.NonExistent) != ProfibusPortSlaveState.NonExistent)) {

                        Byte[] arguments; arguments = new Byte[8];
                        arguments[0] = ((HilscherProfibusSlave)slave).Address;
                        arguments[6] = 10;
                        arguments[7] = 1;
                        // Command 66 returns the diagnostic record; the diagnostics are built from
                        // the reply starting at offset 8, with the length given in byte 5.
                        Byte[] received = BoardQuery(66, arguments); diagnostics = new ProfibusPortDiagnostics(received, 8, received[5]);

                        // Only changed diagnostics are passed out: identical data sets diagnostics
                        // back to null, while new data is stored on the slave for the next
                        // comparison.
                        if ((((HilscherProfibusSlave)slave).Diagnostics == null) || !Bytes.Identical(((HilscherProfibusSlave)slave).Diagnostics.Data, diagnostics.Data)) {

                            // When the new diagnostics report NonExistent or NotReady, the slave's
                            // output area is overwritten with zeros and the slave is treated as
                            // absent for this cycle.
                            if (((((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NonExistent) == ProfibusPortSlaveState.NonExistent) || ((((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NotReady) == ProfibusPortSlaveState.NotReady)) {
                                Cif32dll.DevExchangeIO(Card, slave.OutputOffset, slave.OutputLength, new Byte[slave.OutputLength], 0, 0, null, 0);
                                isSlavePresent = false;
                            }

                            ((HilscherProfibusSlave)slave).Diagnostics = (ProfibusPortDiagnostics)diagnostics;

                        } else {

                            diagnostics = null;
                        }
                    }
                }

                if (isSlavePresent) {

                    // Reads the input area twice, 1 ms apart, and uses only the second result.
                    Cif32dll.DevExchangeIO(Card, 0, 0, null, slave.InputOffset, slave.InputLength, ((HilscherProfibusSlave)slave).Buffer, 0);
                    Thread.Sleep(1);
                    Cif32dllReturnCode result = Cif32dll.DevExchangeIO(Card, 0, 0, null, slave.InputOffset, slave.InputLength, ((HilscherProfibusSlave)slave).Buffer, 0);
                    if (result == Cif32dllReturnCode.BRDHW_NO_ERROR) {

                        // data is set only on the first read, which creates Input, or when the
                        // buffer differs from Input, which is then overwritten in place; unchanged
                        // inputs leave data null.
                        if (slave.Input == null) { slave.Input = Bytes.Extract(((HilscherProfibusSlave)slave).Buffer, (Int32)slave.InputLength); data = slave.Input; return; }

                        if (!Bytes.Identical(slave.Input, ((HilscherProfibusSlave)slave).Buffer)) { Buffer.BlockCopy(((HilscherProfibusSlave)slave).Buffer, 0, slave.Input, 0, (Int32)slave.InputLength); data = slave.Input; return; }

                    } else {

                        // A failed read marks the host ready again and returns with data null.
                        Cif32dll.DevSetHostState(Card, Cif32dllHostState.Ready, 0); return;
                    }

                } else {

                    // An absent slave loses its Input, so the next successful read creates it
                    // again and reports data.
                    slave.Input = null;
                }
            }
        }

        protected override void WriteData(CyclicPortSlave slave, System.UInt16 index, System.Byte[] data) {

            // Request layout: byte 0 is the station address, bytes 2 and 4 are the high and low
            // bytes of index (0x0102 gives 1 and 2), byte 5 is the data length, and bytes 6 and 7
            // are 10 and 2; the data follows these eight bytes.
            Byte[] parameters; parameters = new Byte[8];
            parameters[0] = ((HilscherProfibusSlave)slave).Address;
            parameters[2] = (Byte)(index >> 8);
            parameters[4] = (Byte)(index & 255);
            parameters[5] = (Byte)(data.Length);
            parameters[6] = 10; parameters[7] = 2;
            Byte[][] arguments; arguments = new Byte[2][];
            arguments[0] = parameters;
            arguments[1] = data;
            BoardQuery(17, Bytes.Combine(arguments));
        }

        protected override System.Byte[] ReadData(CyclicPortSlave slave, System.UInt16 index, System.Byte length) {

            // Uses the same layout as WriteData, with byte 7 set to 1 and byte 5 the requested
            // length; the answer is the length bytes after the reply's first eight.
            Byte[] parameters; parameters = new Byte[8];
            parameters[0] = ((HilscherProfibusSlave)slave).Address;
            parameters[2] = (Byte)(index >> 8);
            parameters[4] = (Byte)(index & 255);
            parameters[5] = length;
            parameters[6] = 10; parameters[7] = 1;
            return Bytes.Extract(BoardQuery(17, parameters), 8, length);
        }

        public override UInt32 GetBaudRate() {

            Byte[] setup; setup = new Byte[5];
            setup[1] = 127;
            setup[4] = 4;
            // Maps the code in byte 3 of the command 80 reply to a rate in bit/s, so 2 gives
            // 93750; code 5 and any unlisted code give 0.
            switch (BoardQuery(80, setup)[3]) {
                case 0: return 9600;
                case 1: return 19200;
                case 2: return 93750;
                case 3: return 187500;
                case 4: return 500000;
                case 6: return 1500000;
                case 7: return 3000000;
                case 8: return 6000000;
                case 9: return 12000000;
                case 10: return 31250;
                case 11: return 45450;
                default: return 0;
            }
        }

        private Byte[] BoardQuery(Byte command, Byte[] data) {

            // Header layout: bytes 0 and 1 are 3 and 16, byte 2 is the payload length, byte 3 the
            // sequence number and byte 6 the command; the other header bytes stay zero.
            Byte[] header; header = new Byte[8];
            header[0] = 3; header[1] = 16;
            header[2] = (Byte)data.Length;
            // Advances the shared counter; under default unchecked arithmetic, the byte cast wraps
            // 255 to 0.
            Byte packet = (Byte)(this.counter + 1);
            this.counter = packet;
            header[3] = packet;
            header[6] = command;
            Cif32dllBoardMessage query = new Cif32dllBoardMessage(header, data); Cif32dll.Assert(Cif32dll.DevPutMessage(Card, ref query, 100));

            Cif32dllBoardMessage response;
            // Replies are read and dropped until one has bytes 0 and 1 swapped to 16 and 3 and
            // carries the same sequence number, so unrelated or older messages are skipped.
            do {
                Cif32dll.Assert(Cif32dll.DevGetMessage(Card, (UInt16)Marshal.SizeOf(typeof(Cif32dllBoardMessage)), out response, 100));
            } while ((response.Header[0] != 16) || (response.Header[1] != 3) || (response.Header[3] != counter));
            // Byte 5 of the reply header is its status. A status of 54 with a defined
            // DpbaseErrorDpv1 code at data byte 8 throws that localized message. Any other nonzero
            // status throws the localized HilscherProfibusErrorCode. Zero returns the first
            // header[2] data bytes.
            if ((response.Header[5] == 54) && Enum.IsDefined(typeof(DpbaseErrorDpv1), (DpbaseErrorDpv1)response.Data[8])) {
                throw new ErrorInfo(Localizer.GetString((DpbaseErrorDpv1)response.Data[8]));
            }
            if (response.Header[5] != 0) { throw new ErrorInfo(Localizer.GetString((HilscherProfibusErrorCode)response.Header[5])); }

            return Bytes.Extract(response.Data, response.Header[2]);
        }

        /// <summary>
        /// Runs the board scan on a TaskThread; the array returned is Result after Terminate(3000),
        /// or the empty initial array if the scan stored none.
        /// </summary>
        public static Byte[] Find() {

            HilscherProfibusScan thread = new HilscherProfibusScan(); thread.Launch(); thread.Terminate(3000);

            return thread.Result;
        }
    }
}
