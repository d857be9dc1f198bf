using System;
using Selvinex.Common;

namespace Selvinex.IO
{
    /// <summary>
    /// A port through which to exchange information via an interactive communication channel.
    /// </summary>
    public abstract class CommunicationPort
    {
        /// <summary>
        /// A logger for tracking down potential problems with this communication port.
        /// </summary>
        internal DebugLogger logger;

        /// <summary>
        /// Starting each handler at a do-nothing method means the delegate is never null, so Open,
        /// Close and Flush can raise it without a null check, even after every subscriber has been
        /// removed.
        /// </summary>
        private Action<OpenEvent> onOpen = nop;

        private Action<CloseEvent> onClose = nop;

        private Action<FlushEvent> onFlush = nop;

        /// <summary>
        /// The type of port, e.g. USB, RS232.
        /// </summary>
        private CommunicationPortInterfaceType type;

        /// <summary>
        /// The manufacturer of this port.
        /// </summary>
        private CommunicationPortInterfaceVendor vendor;

        /// <summary>
        /// An identifier for the port, e.g. COM3
        /// </summary>
        private string channel;

        /// <summary>
        /// Indicates whether this port is ready to receive and send information.
        /// </summary>
        private bool active;

        /// <summary>
        /// Formally creates an inactive port. The port should be ready to talk serial and be open, but it is up to the outside to ascertain those things.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="vendor"></param>
        /// <param name="channel"></param>
        protected CommunicationPort(CommunicationPortInterfaceType type, CommunicationPortInterfaceVendor vendor, string channel)
        {
            // The logger is created before anything else because Open, Close and Flush lock on it;
            // it must be set for the port's whole life and never reassigned, or two callers could
            // hold different locks.
            logger = new DebugLogger(this);
            this.Type = type;
            this.Vendor = vendor;
            this.Channel = channel;
        }

        /// The type of port, e.g. USB, RS232.
        public CommunicationPortInterfaceType Type
        {
            get { return type; }
            private set { type = value; }
        }

        /// <summary>
        /// The manufacturer of this port.
        /// </summary>
        public CommunicationPortInterfaceVendor Vendor
        {
            get { return vendor; }
            private set { vendor = value; }
        }

        /// <summary>
        /// An identifier for the port, e.g. COM3
        /// </summary>
        public string Channel
        {
            get { return channel; }
            private set { channel = value; }
        }

        /// <summary>
        /// Whether this communication port is open for communication.
        /// </summary>
        public bool Active
        {
            get { return active; }
            protected set { active = value; }
        }

        /// <summary>
        /// A human-readable name for this communication port.
        /// </summary>
        public string Name
        {
            // The name is rebuilt from type, vendor and channel on every call, so TryParse can
            // only map it back to a port if some subclass's TryParse understands this same word
            // sequence.
            get { return Strings.WordSequence(Type, Vendor, Channel); }
        }

        /// <summary>
        /// A human-readable representation of the communication port.
        /// </summary>
        /// <returns>The human-readable name of the communications port.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Attempts to recreate a human-readable name of a communications port as an object.
        /// </summary>
        /// <param name="s">the human-readable string of the communications port.</param>
        /// <param name="result">the communications port as an object.</param>
        /// <returns>whether it was possible to find equivalents for the string in the current environment.</returns>
        public static bool TryParse(string s, out CommunicationPort result)
        {
            result = null;

            // The order of these checks decides which port type wins when more than one parser
            // accepts the same string; the first match is kept and the rest are not tried.
            if (FlowPort.TryParse(s, out FlowPort fp))
            {
                result = fp;
            }
            else if (CanPort.TryParse(s, out CanPort cp))
            {
                result = cp;
            }
            else if (CyclicPort.TryParse(s, out CyclicPort cyp))
            {
                result = cyp;
            }
            else if (SingleUsbPort.TryParse(s, out SingleUsbPort sup))
            {
                result = sup;
            }
            else if (MultiUsbPort.TryParse(s, out MultiUsbPort mup))
            {
                result = mup;
            }
            else if (TcpPort.TryParse(s, out TcpPort tp))
            {
                result = tp;
            }

            // Success is judged only by whether a parser produced a port, so a parser that reports
            // true but yields null still counts as failure here.
            return result != null;
        }

        /// <summary>
        /// Opens this communication port.
        /// </summary>
        public void Open()
        {
            try
            {
                // Locking on the logger serialises open, close and flush on this port, so two
                // threads cannot drive the underlying link at once.
                lock (logger)
                    OpenPort();
            }
            catch (Exception exception)
            {
                // Any failure from the subclass comes back wrapped with the OpenFailed code and
                // this port, keeping the original exception as the cause.
                throw new CommunicationPortError(CommunicationPortErrorCode.OpenFailed, this, exception);
            }

            // Active is set only after OpenPort returns, so a failed open leaves the previous
            // state untouched and raises no open event.
            Active = true;

            // Listeners run outside the lock, so a handler that opens, closes or flushes this port
            // again will not block on it; an exception from a handler escapes from Open even
            // though the port is already active.
            onOpen(new OpenEvent(this));
        }

        /// <summary>
        /// An event which is raised when the port is opened/is successfully opened.
        /// </summary>
        public event Action<OpenEvent> OnOpen
        {
            add
            {
                onOpen += value;
            }
            remove
            {
                onOpen -= value;
            }
        }

        /// <summary>
        /// Closes this communication port.
        /// </summary>
        public void Close()
        {
            // Active is cleared before ClosePort runs, so the port reads as inactive even when
            // closing fails and the error is thrown.
            Active = false;

            try
            {
                lock (logger)
                    ClosePort();
            }
            catch (Exception exception)
            {
                throw new CommunicationPortError(CommunicationPortErrorCode.CloseFailed, this, exception);
            }

            // The close event is raised only when ClosePort succeeded; a failed close notifies no
            // one.
            onClose(new CloseEvent(this));
        }

        /// <summary>
        /// An event which is raised when the port is closed/is successfully closed.
        /// </summary>
        public event Action<CloseEvent> OnClose
        {
            add
            {
                onClose += value;
            }
            remove
            {
                onClose -= value;
            }
        }

        /// <summary>
        /// Completes a port's pending streaming operations.
        /// </summary>
        public void Flush()
        {
            try
            {
                // Flush leaves Active unchanged whether it succeeds or fails.
                lock (logger)
                    FlushPort();
            }
            catch (Exception exception)
            {
                throw new CommunicationPortError(CommunicationPortErrorCode.FlushFailed, this, exception);
            }

            onFlush(new FlushEvent(this));
        }

        /// <summary>
        /// An event which is raised when the port is flushed/is successfully flushed.
        /// </summary>
        public event Action<FlushEvent> OnFlush
        {
            add
            {
                onFlush += value;
            }
            remove
            {
                onFlush -= value;
            }
        }

        /// <summary>
        /// Records open, close and flush events to a listener.
        /// </summary>
        /// <param name="listener"></param>
        public virtual void Subscribe(IListener listener)
        {
            // One listener method is registered for all three kinds of event, so it receives open,
            // close and flush notifications alike; subscribing twice delivers each event twice.
            OnOpen += listener.OnEvent;
            OnClose += listener.OnEvent;
            OnFlush += listener.OnEvent;
        }

        /// <summary>
        /// Removes open, close and flush events from a listener.
        /// </summary>
        /// <param name="listener"></param>
        public virtual void Unsubscribe(IListener listener)
        {
            // Delegate removal takes off one matching registration, so a listener subscribed twice
            // needs two calls to Unsubscribe; removing a listener that was never added has no
            // effect.
            OnOpen -= listener.OnEvent;
            OnClose -= listener.OnEvent;
            OnFlush -= listener.OnEvent;
        }

        /// <summary>
        /// Does nothing with the open event.
        /// </summary>
        /// <param name="obj"></param>
        private static void nop(OpenEvent obj) { }

        /// <summary>
        /// Does nothing with the close event.
        /// </summary>
        /// <param name="obj"></param>
        private static void nop(CloseEvent obj) { }

        /// <summary>
        /// Does nothing with the flush event.
        /// </summary>
        /// <param name="obj"></param>
        private static void nop(FlushEvent obj) { }

        /// <summary>
        /// A notification that a port has been closed.
        /// </summary>
        public class CloseEvent : TimeEvent
        {
            public CloseEvent(CommunicationPort port)
                : base(port)
            {
                Port = port.ToString();
            }

            /// <summary>
            /// The port is kept as a string rather than the port object, so the event stays
            /// readable without holding a reference to the port.
            /// </summary>
            private string port;

            /// <summary>
            /// The port which has been closed.
            /// </summary>
            public string Port
            {
                get { return port; }
                private set { port = value; }
            }

            /// <summary>
            /// A human-readable representation of this event.
            /// </summary>
            /// <returns>the human-readable representation</returns>
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Port);
            }
        }

        /// <summary>
        /// A notification that a port has been flushed.
        /// </summary>
        public class FlushEvent : TimeEvent
        {
            public FlushEvent(CommunicationPort port)
                : base(port)
            {
                Port = port.ToString();
            }

            private string port;

            /// <summary>
            /// The port which has been flushed.
            /// </summary>
            public string Port
            {
                get { return port; }
                private set { port = value; }
            }

            /// <summary>
            /// A human-readable representation of this event.
            /// </summary>
            /// <returns>the human-readable representation</returns>
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Port);
            }
        }

        /// <summary>
        /// A notification that a port has been opened.
        /// </summary>
        public class OpenEvent : TimeEvent
        {
            public OpenEvent(CommunicationPort port)
                : base(port)
            {
                Port = port.ToString();
            }

            private string port;

            /// <summary>
            /// The port which has been opened.
            /// </summary>
            public string Port
            {
                get { return port; }
                private set { port = value; }
            }

            /// <summary>
            /// A human-readable representation of this event.
            /// </summary>
            /// <returns>the human-readable representation</returns>
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Port);
            }
        }

        /// <summary>
        /// Opens the port.
        /// </summary>
        protected abstract void OpenPort();

        /// <summary>
        /// Closes the port.
        /// </summary>
        protected abstract void ClosePort();

        /// <summary>
        /// Flushes the port.
        /// </summary>
        protected abstract void FlushPort();
    }
}
