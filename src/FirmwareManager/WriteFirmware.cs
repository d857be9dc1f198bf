using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.IO;
using System;
using System.Threading;
using System.Windows.Forms;

namespace FirmwareManager
{
    /// <summary>
    /// This task writes a firmware program into the flash of a module, optionally followed by OTP data entered by
    /// the user.
    /// </summary>
    public partial class WriteFirmware : FlashTask
    {
        /// <summary>
        /// The program to write.
        /// </summary>
        private FlashProgram program;

        /// <summary>
        /// Raised when the OTP data must be entered by the user.
        /// </summary>
        public event Action<OtpEvent> OnOtp = delegate { };

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="program">The program to write.</param>
        public WriteFirmware(FlashProgram program)
            : base(program.Processor)
        {
            this.program = program;
        }

        /// <summary>
        /// Gets the duration.
        /// </summary>
        /// <returns>The duration.</returns>
        protected override int GetDuration()
        {
            // Durations depend on baud rate, target processor and program format; any other rate
            // throws NotSupportedException.
            switch ((flash.Port as SerialPort).Rate) {
                case SerialPortBaudRate.Baud9600: return processor == FlashProgramTargetProcessor.F28035 ? 80 : program.CoffFormat ? 220 : 325;
                case SerialPortBaudRate.Baud19200: return processor == FlashProgramTargetProcessor.F28035 ? 45 : program.CoffFormat ? 120 : 175;
                case SerialPortBaudRate.Baud38400: return processor == FlashProgramTargetProcessor.F28035 ? 30 : program.CoffFormat ? 70 : 100;
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This method requires the target module for the task to be connected and running its bootloader.
        /// </summary>
        /// <param name="raw">whether otp features are active.</param>
        /// <param name="board">The board version.</param>
        protected override void ExecuteFlash(bool raw, ushort board)
        {
            OtpArea otp = null;
            if (raw) {
                ushort[] ignore = new ushort[] { };
                // Zero and 0xFFFF are both treated as a board version not yet set; only then are
                // the per-settings ignore lists applied.
                if (board == 0 || board == 0xFFFF) {
                    InfoView iv = program.FindInfo();
                    if (iv.FirmwareParameters is PtaSettings) {
                        ignore = new ushort[] { 530, 540, 610, 620 };
                    } else if (iv.FirmwareParameters is SixSettings) {
                        ignore = new ushort[] { 620 };
                    } else if (iv.FirmwareParameters is EamvSettings) {
                        ignore = new ushort[] { 120 };
                    } else if (iv.FirmwareParameters is DdfiSettings) {
                        ignore = new ushort[] { 200, 201 };
                    }
                }
                // The dialog is handed to listeners through the event; this thread does not show
                // it itself.
                OtpEdit edit = new OtpEdit(board, ignore);
                OnOtp(new OtpEvent(this, edit));
                // Blocks the flash thread by polling every 100 milliseconds until a listener's
                // dialog gets a result; with no listener showing it, this never ends.
                while (edit.DialogResult == DialogResult.None) {
                    Thread.Sleep(100);
                }
                if (edit.DialogResult == DialogResult.OK) {
                    otp = new OtpArea();
                    otp.Initialize(edit.BuildYear, edit.BuildWeek, edit.BoardVersion);
                } else {
                    // On cancel the flash session is aborted before the error is thrown, so
                    // nothing is erased or written.
                    flash.Abort();
                    throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.ExecutionAborted));
                }
            }
            // OTP input must be complete before the erase, so a cancel leaves the module flash
            // untouched.
            Progress(2);
            Message(Localizer.GetString(FlashTaskMessage.EraseSectors, program.SectorList));
            // Success is tested as a flag within the result, so other bits set alongside it do not
            // count as a failure.
            if ((flash.Erase(program.SectorMask) & FlashProtocolCommandResult.FlashSuccess) != FlashProtocolCommandResult.FlashSuccess) {
                ErrorInfo fault = new ErrorInfo(Localizer.GetString(FlashTaskMessage.EraseFailed));
                fault.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
                throw fault;
            }
            Progress(3);
            Message(Localizer.GetString(FlashTaskMessage.EntryPoint, program.EntryPoint));
            // Passed by reference through every write in order, the program sections and then OTP,
            // so each call carries on from the last.
            ushort last = 0x0001;
            foreach (FlashProgramSection section in program.Sections) {
                Message(Localizer.GetString(FlashTaskMessage.WriteProgram, section.Length, section.Address));
                if ((flash.Program(section.Address, program.Data, section.Offset, section.Length, ref last) & FlashProtocolCommandResult.FlashSuccess) != FlashProtocolCommandResult.FlashSuccess) {
                    ErrorInfo fault = new ErrorInfo(Localizer.GetString(FlashTaskMessage.WriteProgramFailed));
                    fault.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
                    throw fault;
                }
            }
            // OTP is written after all sections, and only when raw was set and the user accepted
            // the dialog.
            if (otp != null) {
                Message(Localizer.GetString(FlashTaskMessage.WriteOtp, otp.Data.Length, FlashProgram.GetOtpAddress(program.Processor)));
                if ((flash.Program(FlashProgram.GetOtpAddress(program.Processor), otp.Data, 0, otp.Data.Length, ref last) & FlashProtocolCommandResult.FlashSuccess) != FlashProtocolCommandResult.FlashSuccess) {
                    ErrorInfo fault = new ErrorInfo(Localizer.GetString(FlashTaskMessage.WriteOtpFailed));
                    fault.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
                    throw fault;
                }
            }
        }

        /// <summary>
        /// Subscribe the specified listener.
        /// </summary>
        /// <param name="listener">Listener.</param>
        public override void Subscribe(IListener listener)
        {
            base.Subscribe(listener);
            // Listeners also receive OTP events, so one subscription covers both the base task
            // events and the input request.
            this.OnOtp += listener.OnEvent;
        }

        /// <summary>
        /// Unsubscribe the specified listener.
        /// </summary>
        /// <param name="listener">Listener.</param>
        public override void Unsubscribe(IListener listener)
        {
            base.Unsubscribe(listener);
            // Mirrors Subscribe so a removed listener stops getting OTP events too.
            this.OnOtp -= listener.OnEvent;
        }

        /// <summary>
        /// This class models special events originating in this write operation.
        /// </summary>
        public partial class OtpEvent : TimeEvent
        {
            /// <summary>
            /// Initializes a new instance of the class.
            /// </summary>
            /// <param name="sender">Sender.</param>
            /// <param name="dialog">The user input dialog.</param>
            public OtpEvent(object sender, OtpEdit dialog)
                : base(sender)
            {
                Dialog = dialog;
            }

            /// <summary>
            /// This dialog is available for manipulation.
            /// </summary>
            /// <value>The user input dialog.</value>
            public OtpEdit Dialog
            {
                get;
                private set;
            }
        }
    }
}
