/*
 * Wraps one data-acquisition device, chosen by its byte index, behind digital and analog read and
 * write calls that each report success through an event. Initialize must run first. It opens the
 * device and takes the digital module handle. Where the device has analog modules, it also takes
 * their input and output handles; a missing analog module leaves a zero handle. Every failure in
 * these methods is rethrown as AdvantechSocketError, carrying an operation code and this socket,
 * and each event fires only after its call succeeds. Subscribe and Unsubscribe attach or detach
 * one listener on all six events at once.
 */
using System;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
    partial class AdvantechSocket
    {
        internal DebugLogger logger;

        /// <summary>
        /// Native handles: device comes from AdxDeviceOpen and the module handles are taken from it
        /// in Initialize, so all of them stay IntPtr.Zero until then.
        /// </summary>
        private IntPtr device;
        private IntPtr dio;
        /// <summary>
        /// ai and ao are left as IntPtr.Zero when the device reports the module as unsupported, and
        /// GetAnalog and SetAnalog test for that zero to refuse the call.
        /// </summary>
        private IntPtr ai;
        private IntPtr ao;

        public AdvantechSocket(byte index)
        {
            logger = new DebugLogger(this);
            Index = index;
        }

        public byte Index { get; private set; }
        /// <summary>
        /// Becomes true only after every step of Initialize succeeds and false after a successful
        /// Deinitialize; the I/O methods do not consult it.
        /// </summary>
        public bool Active { get; private set; } = false;

        public void Initialize(bool reset)
        {
            try
            {
                // With reset, the device is opened in the reset access mode and then reset before
                // any module handle is taken; otherwise it is opened for plain writing.
                if (reset)
                {
                    Biodaq.Assert(Biodaq.AdxDeviceOpen(Index, BiodaqAccessMode.WriteWithReset, out device));
                    Biodaq.Assert(Biodaq.AdxDeviceReset(device, 1));
                }
                else
                {
                    Biodaq.Assert(Biodaq.AdxDeviceOpen(Index, BiodaqAccessMode.Write, out device));
                }

                Biodaq.Assert(Biodaq.AdxDeviceGetModuleHandle(device, BiodaqModuleType.Dio, 0, out dio));

                BiodaqReturnCode code;

                // ErrorFunctionNotSupported is the only return code treated as "no analog input";
                // every other code, success included, goes through Assert, so other errors still
                // abort Initialize.
                switch (code = Biodaq.AdxDeviceGetModuleHandle(device, BiodaqModuleType.Ai, 0, out ai))
                {
                    case BiodaqReturnCode.ErrorFunctionNotSupported:
                        {
                            this.ai = IntPtr.Zero;
                            break;
                        }
                    default:
                        {
                            Biodaq.Assert(code);
                            Biodaq.Assert(Biodaq.GetProperty(ai, BiodaqDeviceProperty.FeatureChannelNumberMax, out int channels));

                            // The array is one entry larger than the reported maximum and every
                            // entry is set to 1, so a maximum of 15 yields 16 entries; its length
                            // is passed with it to SetProperty.
                            int[] config = new int[channels + 1];
                            for (int i = 0; i < config.Length; i++)
                            {
                                config[i] = 1;
                            }

                            Biodaq.Assert(Biodaq.SetProperty(ai, BiodaqDeviceProperty.VrgTypeOfChannels, config.Length, config));
                            break;
                        }
                }

                // Same handling as the analog input block, applied to the output module.
                switch (code = Biodaq.AdxDeviceGetModuleHandle(device, BiodaqModuleType.Ao, 0, out ao))
                {
                    case BiodaqReturnCode.ErrorFunctionNotSupported:
                        {
                            this.ao = IntPtr.Zero;
                            break;
                        }
                    default:
                        {
                            Biodaq.Assert(code);
                            Biodaq.Assert(Biodaq.GetProperty(ao, BiodaqDeviceProperty.FeatureChannelNumberMax, out int channels));

                            int[] config = new int[channels + 1];
                            for (int i = 0; i < config.Length; i++)
                            {
                                config[i] = 1;
                            }

                            Biodaq.Assert(Biodaq.SetProperty(ao, BiodaqDeviceProperty.VrgTypeOfChannels, config.Length, config));
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                // Any exception from the steps above becomes InitializeFailed; in that case Active
                // stays false and OnInitialize is not raised.
                throw new AdvantechSocketError(AdvantechSocketErrorCode.InitializeFailed, this, exception);
            }

            this.Active = true;

            OnInitialize(new InitializeEvent(this));
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it never meets a null delegate, even
        /// with no subscribers.
        /// </summary>
        public event Action<InitializeEvent> OnInitialize = _ => { };


        public void Deinitialize()
        {
            try
            {
                // Only the device handle is closed; the module handles keep their values, and
                // Active turns false only if the close succeeds.
                Biodaq.Assert(Biodaq.AdxDeviceClose(device));
            }
            catch (Exception exception)
            {
                throw new AdvantechSocketError(AdvantechSocketErrorCode.DeinitializeFailed, this, exception);
            }

            this.Active = false;

            OnDeinitialize(new DeinitializeEvent(this));
        }

        public event Action<DeinitializeEvent> OnDeinitialize = _ => { };


        public void SetDigital(byte[] data)
        {
            try
            {
                // Writes data.Length consecutive ports starting at port 0, so a two-byte array
                // sets ports 0 and 1; a null array fails inside the try and is reported as
                // SetDigitalFailed.
                Biodaq.Assert(Biodaq.AdxDoWritePorts(dio, 0, (uint)data.Length, data));
            }
            catch (Exception exception)
            {
                throw new AdvantechSocketError(AdvantechSocketErrorCode.SetDigitalFailed, this, exception);
            }

            // The event holds the caller's array itself, not a copy.
            OnSetDigital(new SetDigitalEvent(this, data));
        }

        /// <summary>
        /// Single-byte form that writes only port 0 through the array overload, so it raises the
        /// same event and error.
        /// </summary>
        public void SetDigital(byte data)
        {
            byte[] buffer = new byte[1];
            buffer[0] = data;
            SetDigital(buffer);
        }

        public class SetDigitalEvent : TimeEvent
        {
            public SetDigitalEvent(AdvantechSocket socket, byte[] data) : base(socket)
            {
                Data = data;
            }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                // BitConverter renders the bytes as dash-separated hex pairs, so {0x01, 0xFF}
                // appears as 01-FF.
                return Strings.WordSequence(
                    base.ToString(),
                    BitConverter.ToString(Data)
                );
            }
        }

        public event Action<SetDigitalEvent> OnSetDigital = _ => { };


        public byte[] GetDigital(byte length)
        {
            // A new buffer of length bytes receives ports 0 through length-1; a length of 0 gives
            // an empty array.
            byte[] buffer = new byte[length];

            try
            {
                Biodaq.Assert(Biodaq.AdxDiReadPorts(dio, 0, length, buffer));
            }
            catch (Exception exception)
            {
                throw new AdvantechSocketError(AdvantechSocketErrorCode.GetDigitalFailed, this, exception);
            }

            // Listeners get the same array that is returned to the caller.
            OnGetDigital(new GetDigitalEvent(this, buffer));

            return buffer;
        }

        public class GetDigitalEvent : TimeEvent
        {
            public GetDigitalEvent(AdvantechSocket socket, byte[] data) : base(socket)
            {
                Data = data;
            }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    BitConverter.ToString(Data)
                );
            }
        }

        public event Action<GetDigitalEvent> OnGetDigital = _ => { };


        public void SetAnalog(uint index, double value)
        {
            try
            {
                // A zero handle means Initialize found no analog output module; the
                // NotSupportedException thrown here is caught just below and wrapped as
                // SetAnalogFailed, like any driver error.
                if (ao != IntPtr.Zero)
                {
                    Biodaq.Assert(Biodaq.WriteAnalogPort(ao, index, value));
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (Exception exception)
            {
                throw new AdvantechSocketError(AdvantechSocketErrorCode.SetAnalogFailed, this, exception);
            }

            OnSetAnalog(new SetAnalogEvent(this, index, value));
        }

        public class SetAnalogEvent : TimeEvent
        {
            public SetAnalogEvent(AdvantechSocket socket, uint index, double value) : base(socket)
            {
                Index = index;
                Value = value;
            }

            public uint Index { get; private set; }
            public double Value { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    Index,
                    Value
                );
            }

        }

        public event Action<SetAnalogEvent> OnSetAnalog = _ => { };


        public double GetAnalog(uint index)
        {
            double value;

            try
            {
                // Same zero-handle test for the analog input module; value is assigned only on the
                // read path, because the other branch always throws.
                if (ai != IntPtr.Zero)
                {
                    Biodaq.Assert(Biodaq.ReadAnalogPort(ai, index, out value));
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            catch (Exception exception)
            {
                throw new AdvantechSocketError(AdvantechSocketErrorCode.GetAnalogFailed, this, exception);
            }

            OnGetAnalog(new GetAnalogEvent(this, index, value));

            return value;
        }

        public class GetAnalogEvent : TimeEvent
        {
            public GetAnalogEvent(AdvantechSocket socket, uint index, double value) : base(socket)
            {
                Index = index;
                Value = value;
            }

            public uint Index { get; private set; }
            public double Value { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    Index,
                    Value
                );
            }

        }

        public event Action<GetAnalogEvent> OnGetAnalog = _ => { };


        /// <summary>
        /// Adds the listener's OnEvent to all six events; subscribing the same listener twice
        /// delivers each event twice, and each Unsubscribe call removes one of those registrations.
        /// </summary>
        public virtual void Subscribe(IListener listener)
        {
            this.OnInitialize += listener.OnEvent;
            this.OnDeinitialize += listener.OnEvent;
            this.OnSetDigital += listener.OnEvent;
            this.OnGetDigital += listener.OnEvent;
            this.OnSetAnalog += listener.OnEvent;
            this.OnGetAnalog += listener.OnEvent;
        }

        public virtual void Unsubscribe(IListener listener)
        {
            this.OnInitialize -= listener.OnEvent;
            this.OnDeinitialize -= listener.OnEvent;
            this.OnSetDigital -= listener.OnEvent;
            this.OnGetDigital -= listener.OnEvent;
            this.OnSetAnalog -= listener.OnEvent;
            this.OnGetAnalog -= listener.OnEvent;
        }
    }

    class AdvantechSocketError : ErrorInfo
    {
        /// <summary>
        /// The message joins the localized text for the code with the socket index, and the inner
        /// exception keeps the original cause.
        /// </summary>
        public AdvantechSocketError(AdvantechSocketErrorCode code, AdvantechSocket socket, Exception inner)
            : base(Strings.WordSequence(Localizer.GetString(code), socket.Index), inner)
        {
            Socket = socket;
        }

        public AdvantechSocket Socket { get; private set; }
    }
}
