/*
 * Wraps protocol-specific slave I/O (open, cyclic send/receive, indexed write/read) in public
 * methods that each run the abstract operation while holding a lock on the inherited logger
 * object, convert any exception into a CommunicationPortError carrying an operation code and the
 * slave name, and on success raise a typed event. The five event types are nested TimeEvent
 * subclasses, and their handler fields start as empty delegates, so raising them needs no null
 * check. Slaves is an empty array until OpenPort fills it from OpenCyclicPort. Subscribe and
 * Unsubscribe attach a listener to the base events and to all five events here.
 */
using System;
using System.Threading;
using Selvinex.Common;

namespace Selvinex.IO
{
    internal abstract partial class CyclicPort : CommunicationPort
    {
        public partial class DiagnosticsEvent : TimeEvent
        {
            /// <summary>
            /// Raised by Receive only when ReceiveData reports a non-null diagnostics object,
            /// whether or not data also arrived.
            /// </summary>
            public DiagnosticsEvent(CyclicPort port, CyclicPortSlave slave, CyclicPortDiagnostics diagnostics)
                : base(port)
            {
                this.Slave = slave;
                this.Diagnostics = diagnostics;
            }

            public CyclicPortSlave Slave { get; private set; }

            public CyclicPortDiagnostics Diagnostics { get; private set; }

            public override string ToString()
            {
                // The slave part comes from CyclicPortSlave.ToString, which is its Name, followed
                // by the diagnostics bytes as hex.
                return Strings.WordSequence(
                    base.ToString(),
                    this.Slave,
                    this.Diagnostics);
            }
        }
        public partial class ReadEvent : TimeEvent
        {
            /// <summary>
            /// Raised by Read after ReadData returns; Index is the requested index and Data is the
            /// array that ReadData returned.
            /// </summary>
            public ReadEvent(CyclicPort port, CyclicPortSlave slave, ushort index, byte[] data)
                : base(port)
            {
                this.Slave = slave;
                this.Index = index;
                this.Data = data;
            }

            public CyclicPortSlave Slave { get; private set; }

            public ushort Index { get; private set; }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                // BitConverter.ToString writes bytes as hyphen-separated hex, so {0x01, 0xAB}
                // appears as "01-AB".
                return Strings.WordSequence(
                    base.ToString(),
                    this.Slave,
                    this.Index,
                    BitConverter.ToString(this.Data));
            }
        }
        public partial class ReceiveEvent : TimeEvent
        {
            /// <summary>
            /// Raised by Receive only when ReceiveData produced a non-null data array.
            /// </summary>
            public ReceiveEvent(CyclicPort port, CyclicPortSlave slave, byte[] data)
                : base(port)
            {
                this.Slave = slave;
                this.Data = data;
            }

            public CyclicPortSlave Slave { get; private set; }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    this.Slave,
                    BitConverter.ToString(this.Data));
            }
        }
        public partial class SendEvent : TimeEvent
        {
            /// <summary>
            /// Holds the same array reference that was passed to Send, so later changes the caller
            /// makes to that array show up in this event.
            /// </summary>
            public SendEvent(CyclicPort port, CyclicPortSlave slave, byte[] data)
                : base(port)
            {
                this.Slave = slave;
                this.Data = data;
            }

            public CyclicPortSlave Slave { get; private set; }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    this.Slave,
                    BitConverter.ToString(this.Data));
            }
        }
        public partial class WriteEvent : TimeEvent
        {
            /// <summary>
            /// Raised by Write after WriteData succeeds, carrying the index and the same data array
            /// the caller passed in.
            /// </summary>
            public WriteEvent(CyclicPort port, CyclicPortSlave slave, ushort index, byte[] data)
                : base(port)
            {
                this.Slave = slave;
                this.Index = index;
                this.Data = data;
            }

            public CyclicPortSlave Slave { get; private set; }

            public ushort Index { get; private set; }

            public byte[] Data { get; private set; }

            public override string ToString()
            {
                return Strings.WordSequence(
                    base.ToString(),
                    this.Slave,
                    this.Index,
                    BitConverter.ToString(this.Data));
            }
        }

        /// <summary>
        /// Starts as an empty array so callers can enumerate it before the port is opened; OpenPort
        /// replaces it wholesale.
        /// </summary>
        public CyclicPortSlave[] Slaves { get; private set; }

        /// <summary>
        /// Backing multicast delegates for the five events. Each starts as an empty anonymous
        /// delegate, so removing the last real handler leaves that no-op in place and invocation
        /// stays safe.
        /// </summary>
        private Action<SendEvent> onSend;
        private Action<ReceiveEvent> onReceive;
        private Action<DiagnosticsEvent> onDiagnostics;
        private Action<WriteEvent> onWrite;
        private Action<ReadEvent> onRead;

        /// <summary>
        /// Called from OpenPort; the returned array becomes Slaves.
        /// </summary>
        protected abstract CyclicPortSlave[] OpenCyclicPort();

        protected abstract void SendData(
            CyclicPortSlave slave,
            byte[] data);
        /// <summary>
        /// Either out value may be null: null data makes Receive return false and skip
        /// ReceiveEvent, and null diagnostics skips DiagnosticsEvent.
        /// </summary>
        protected abstract void ReceiveData(
            CyclicPortSlave slave,
            out byte[] data,
            out CyclicPortDiagnostics diagnostics);
        protected abstract void WriteData(
            CyclicPortSlave slave,
            ushort index,
            byte[] data);
        /// <summary>
        /// Length is a byte, so a single read request asks for at most 255 bytes.
        /// </summary>
        protected abstract byte[] ReadData(
            CyclicPortSlave slave,
            ushort index,
            byte length);

        /// <summary>
        /// The type, vendor and channel values are passed straight to the base port; only the
        /// handler fields and the empty Slaves array are set here.
        /// </summary>
        protected CyclicPort(
            CommunicationPortInterfaceType type,
            CommunicationPortInterfaceVendor vendor,
            string channel)
            : base(type, vendor, channel)
        {
            this.onSend = delegate { };
            this.onReceive = delegate { };
            this.onDiagnostics = delegate { };
            this.onWrite = delegate { };
            this.onRead = delegate { };
            this.Slaves = new CyclicPortSlave[0];
        }

        /// <summary>
        /// Profibus parsing is tried first and Profinet only if that fails, so a string both accept
        /// yields a ProfibusPort; if neither accepts it, result stays null and the method returns
        /// false.
        /// </summary>
        public static bool TryParse(
            string s,
            out CyclicPort result)
        {
            result = null;
            ProfibusPort profibus;
            if (ProfibusPort.TryParse(s, out profibus))
            {
                result = profibus;
            }
            else
            {
                ProfinetPort profinet;
                if (ProfinetPort.TryParse(s, out profinet))
                {
                    result = profinet;
                }
            }
            return result != null;
        }

        /// <summary>
        /// Whatever OpenCyclicPort returns replaces the current Slaves array, including any array
        /// set by an earlier open.
        /// </summary>
        protected override void OpenPort()
        {
            this.Slaves = this.OpenCyclicPort();
        }
        /// <summary>
        /// Overrides the base flush with an empty body, so flushing this port does nothing.
        /// </summary>
        protected override void FlushPort()
        {
        }

        public void Send(
            CyclicPortSlave slave,
            byte[] data)
        {
            // Send, Receive, Write and Read all lock the same logger object, so only one of them
            // runs the abstract operation at a time on this port across threads.
            try
            {
                lock (this.logger) { this.SendData(slave, data); }
            }
            catch (Exception ex)
            {
                // Every exception from SendData is rewrapped with SendFailed and the slave name,
                // which dereferences slave inside the catch.
                throw new CommunicationPortError(
                    CyclicPortErrorCode.SendFailed,
                    this,
                    slave.Name,
                    ex);
            }

            // The event is raised only after success and outside the lock and the try, so handlers
            // don't hold the port lock and their exceptions reach the caller unwrapped.
            this.onSend(new SendEvent(this, slave, data));
        }

        /// <summary>
        /// Lock-free subscription: read the current delegate, build the combined one, and store it
        /// only if the field still holds what was read; if another thread changed it meanwhile, the
        /// loop retries so no concurrent subscription is lost.
        /// </summary>
        public event Action<SendEvent> OnSend
        {
            add
            {
                Action<SendEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onSend;
                    newHandler = (Action<SendEvent>)Delegate.Combine(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onSend,
                        newHandler,
                        oldHandler) != oldHandler);
            }
            remove
            {
                Action<SendEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onSend;
                    // Delegate.Remove removes the last matching occurrence and returns the list
                    // unchanged when the handler was never added, so an extra unsubscribe is
                    // harmless.
                    newHandler = (Action<SendEvent>)Delegate.Remove(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onSend,
                        newHandler,
                        oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Returns true exactly when ReceiveData produced non-null data; data is also returned
        /// through the out parameter.
        /// </summary>
        public bool Receive(
            CyclicPortSlave slave,
            out byte[] data)
        {
            CyclicPortDiagnostics diagnostics;
            try
            {
                lock (this.logger)
                {
                    this.ReceiveData(slave, out data, out diagnostics);
                }
            }
            catch (Exception ex)
            {
                throw new CommunicationPortError(
                    CyclicPortErrorCode.ReceiveFailed,
                    this,
                    slave.Name,
                    ex);
            }

            // Diagnostics are reported before the data and independently of it, so a handler can
            // see diagnostics for a cycle that delivered no data.
            if (diagnostics != null)
            {
                this.onDiagnostics(new DiagnosticsEvent(
                    this, slave, diagnostics));
            }
            if (data != null)
            {
                this.onReceive(new ReceiveEvent(this, slave, data));
            }
            return data != null;
        }

        /// <summary>
        /// Same compare-and-swap pattern as OnSend, applied to the receive handler field.
        /// </summary>
        public event Action<ReceiveEvent> OnReceive
        {
            add
            {
                Action<ReceiveEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onReceive;
                    newHandler = (Action<ReceiveEvent>)Delegate.Combine(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onReceive,
                        newHandler,
                        oldHandler) != oldHandler);
            }
            remove
            {
                Action<ReceiveEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onReceive;
                    newHandler = (Action<ReceiveEvent>)Delegate.Remove(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onReceive,
                        newHandler,
                        oldHandler) != oldHandler);
            }
        }
        /// <summary>
        /// Same compare-and-swap pattern as OnSend, applied to the diagnostics handler field.
        /// </summary>
        public event Action<DiagnosticsEvent> OnDiagnostics
        {
            add
            {
                Action<DiagnosticsEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onDiagnostics;
                    newHandler = (Action<DiagnosticsEvent>)Delegate.Combine(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onDiagnostics,
                        newHandler,
                        oldHandler) != oldHandler);
            }
            remove
            {
                Action<DiagnosticsEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onDiagnostics;
                    newHandler = (Action<DiagnosticsEvent>)Delegate.Remove(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onDiagnostics,
                        newHandler,
                        oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Same sequence as Send: run WriteData under the logger lock, wrap failures as
        /// WriteFailed, then raise WriteEvent after success.
        /// </summary>
        public void Write(
            CyclicPortSlave slave,
            ushort index,
            byte[] data)
        {
            try
            {
                lock (this.logger) { this.WriteData(slave, index, data); }
            }
            catch (Exception ex)
            {
                throw new CommunicationPortError(
                    CyclicPortErrorCode.WriteFailed,
                    this,
                    slave.Name,
                    ex);
            }

            this.onWrite(new WriteEvent(this, slave, index, data));
        }

        /// <summary>
        /// Same compare-and-swap pattern as OnSend, applied to the write handler field.
        /// </summary>
        public event Action<WriteEvent> OnWrite
        {
            add
            {
                Action<WriteEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onWrite;
                    newHandler = (Action<WriteEvent>)Delegate.Combine(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onWrite,
                        newHandler,
                        oldHandler) != oldHandler);
            }
            remove
            {
                Action<WriteEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onWrite;
                    newHandler = (Action<WriteEvent>)Delegate.Remove(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onWrite,
                        newHandler,
                        oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Returns exactly what ReadData returned, after raising ReadEvent with that array, so
        /// handlers and the caller see the same reference.
        /// </summary>
        public byte[] Read(
            CyclicPortSlave slave,
            ushort index,
            byte length)
        {
            byte[] data;
            try
            {
                lock (this.logger) { data = this.ReadData(slave, index, length); }
            }
            catch (Exception ex)
            {
                throw new CommunicationPortError(
                    CyclicPortErrorCode.ReadFailed,
                    this,
                    slave.Name,
                    ex);
            }

            this.onRead(new ReadEvent(this, slave, index, data));
            return data;
        }

        /// <summary>
        /// Same compare-and-swap pattern as OnSend, applied to the read handler field.
        /// </summary>
        public event Action<ReadEvent> OnRead
        {
            add
            {
                Action<ReadEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onRead;
                    newHandler = (Action<ReadEvent>)Delegate.Combine(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onRead,
                        newHandler,
                        oldHandler) != oldHandler);
            }
            remove
            {
                Action<ReadEvent> oldHandler, newHandler;
                do
                {
                    oldHandler = this.onRead;
                    newHandler = (Action<ReadEvent>)Delegate.Remove(
                        oldHandler, value);
                }
                while (
                    Interlocked.CompareExchange(
                        ref this.onRead,
                        newHandler,
                        oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Each += converts the OnEvent method group to the matching Action type, so the listener
        /// needs an OnEvent overload that accepts each event type.
        /// </summary>
        public override void Subscribe(IListener listener)
        {
            base.Subscribe(listener);
            this.OnSend += listener.OnEvent;
            this.OnReceive += listener.OnEvent;
            this.OnDiagnostics += listener.OnEvent;
            this.OnWrite += listener.OnEvent;
            this.OnRead += listener.OnEvent;
        }

        /// <summary>
        /// A fresh method-group delegate equals the one added in Subscribe (same target and
        /// method), so each -= removes the earlier subscription.
        /// </summary>
        public override void Unsubscribe(IListener listener)
        {
            base.Unsubscribe(listener);
            this.OnSend -= listener.OnEvent;
            this.OnReceive -= listener.OnEvent;
            this.OnDiagnostics -= listener.OnEvent;
            this.OnWrite -= listener.OnEvent;
            this.OnRead -= listener.OnEvent;
        }
    }
    
    /// <summary>
    /// Raw diagnostic bytes reported by ReceiveData; ToString renders them as hyphenated hex.
    /// </summary>
    internal class CyclicPortDiagnostics
    {
        public byte[] Data { get; private set; }

        public CyclicPortDiagnostics(byte[] data)
        {
            this.Data = data;
        }

        public override string ToString()
        {
            return Strings.WordSequence(
                BitConverter.ToString(this.Data));
        }
    }

    /// <summary>
    /// Per-slave layout values are stored exactly as the subclass constructor gives them; the
    /// constructor is protected, so only derived slave types create instances.
    /// </summary>
    internal class CyclicPortSlave
    {
        public string Name { get; private set; }
        public ushort Vendor { get; private set; }

        public ushort OutputLength { get; private set; }
        public ushort OutputOffset { get; private set; }

        public ushort InputLength { get; private set; }
        public ushort InputOffset { get; private set; }

        /// <summary>
        /// Unlike the other properties, Input can be set from anywhere in the assembly after
        /// construction.
        /// </summary>
        public byte[] Input { get; internal set; }

        protected CyclicPortSlave(string name, ushort vendor, ushort outputLength, ushort outputOffset, ushort inputLength, ushort inputOffset)
        {
            this.Name = name;
            this.Vendor = vendor;
            this.OutputLength = outputLength;
            this.OutputOffset = outputOffset;
            this.InputLength = inputLength;
            this.InputOffset = inputOffset;
        }

        /// <summary>
        /// Events and error messages identify a slave by this Name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
