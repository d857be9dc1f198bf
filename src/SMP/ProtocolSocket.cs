using System;
using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.SMP
{
    /// <summary>
    /// This abstract class provides the SMP protocol for listeners
    /// and gives an abstract interface to specific protocol sockets.
    /// Notify your protocol specific socket with the static create
    /// method by assigning a appropriate communication port.
    ///
    /// I am a subject with the actions initialize, deinitialize, reset,
    /// send, receive, query and search.
    /// </summary>
    internal abstract partial class ProtocolSocket
    {
        internal DebugLogger logger;

        /// <summary>
        /// SMP communication port for accessing the connected Selvinex device.
        /// </summary>
        public CommunicationPort Port
        {
            get;
            private set;
        }

        /// <summary>
        /// Factory for creating a communication port specific protocol socket.
        /// </summary>
        /// <param name="port">Communication port the socket should use</param>
        /// <returns>Protocol socket</returns>
        public static ProtocolSocket Create(CommunicationPort port)
        {
            // Each branch picks the socket by the runtime type of the port, and the first match
            // wins, so a port type derived from one tested above would get that earlier socket. A
            // null port matches nothing and also ends in NotSupportedException.
            if (port is SerialPort)
                return new SerialSocket(port as SerialPort);
            if (port is CanPort)
                return new CanSocket(port as CanPort);
            if (port is ProfibusPort)
                return new ProfibusSocket(port as ProfibusPort);
            if (port is SingleUsbPort)
                return new SingleUsbSocket(port as SingleUsbPort);
            if (port is MultiUsbPort)
                return new MultiUsbSocket(port as MultiUsbPort);
            if (port is TcpPort)
                return new TcpSocket(port as TcpPort);
            throw new NotSupportedException();
        }

        /// <summary>
        /// Socket specific initialization process.
        /// </summary>
        protected abstract void InitializeSocket();

        /// <summary>
        /// Constructor creates a socket for the communication port,
        /// which is specified in the parameter.
        /// </summary>
        protected ProtocolSocket(CommunicationPort port)
        {
            // One logger per socket, and it also serves as the lock object, so actions on the same
            // socket run one at a time while different sockets do not block each other.
            logger = new DebugLogger(this);
            Port = port;
        }

        /// <summary>
        /// Initializes the socket.
        /// </summary>
        /// <exception cref="ProtocolSocketError">Socket initialization failed</exception>
        public void Initialize()
        {
            try
            {
                // The event is raised outside this lock and only after the socket step succeeded,
                // so a failed initialization never notifies listeners.
                lock (this.logger)
                {
                    InitializeSocket();
                }
            }
            catch (Exception e)
            {
                // Any failure is wrapped with its own error code and this socket, keeping the
                // original exception as the inner cause.
                throw new ProtocolSocketError(ProtocolSocketErrorCode.InitializeFailed, this, e);
            }
            OnInitialize(new InitializeEvent(this));
        }

        /// <summary>
        /// Signaled, if an socket is initializing.
        /// </summary>
        public event Action<InitializeEvent> OnInitialize = notifier =>
        {
        };

        /// <summary>
        /// Socket specific deinitialization process.
        /// </summary>
        protected abstract void DeinitializeSocket();

        /// <summary>
        /// Deinitializes the socket and clears all buffers.
        /// </summary>
        /// <exception cref="ProtocolSocketError">Socket deinitialization failed</exception>
        public void Deinitialize()
        {
            try
            {
                lock (logger)
                {
                    // Deinitialization follows the same pattern as Initialize: run under the
                    // per-socket lock, wrap any failure, notify only on success.
                    DeinitializeSocket();
                }
            }
            catch (Exception e)
            {
                throw new ProtocolSocketError(
                    ProtocolSocketErrorCode.DeinitializeFailed, this, e);
            }
            OnDeinitialize(new DeinitializeEvent(this));
        }

        /// <summary>
        /// Signaled, if an socket is deinitializing.
        /// </summary>
        public event Action<DeinitializeEvent> OnDeinitialize = notifier =>
        {
        };

        /// <summary>
        /// Socket specific reset process.
        /// </summary>
        protected abstract void ResetSocket();

        /// <summary>
        /// Resets the Selvinex device.
        /// </summary>
        /// <exception cref="ProtocolSocketError">Socket reset failed</exception>
        public void Reset()
        {
            try
            {
                lock (logger)
                {
                    // The device reset runs under the same lock as send and receive, so it cannot
                    // interleave with a transfer on this socket.
                    ResetSocket();
                }
            }
            catch (Exception e)
            {
                throw new ProtocolSocketError(ProtocolSocketErrorCode.ResetFailed, this, e);
            }
            OnReset(new ResetEvent(this));
        }

        /// <summary>
        /// Signaled, if an socket is resetting.
        /// </summary>
        public event Action<ResetEvent> OnReset = notifier =>
        {
        };

        /// <summary>
        /// Socket specific send process.
        /// </summary>
        /// <param name="request">Request to send</param>
        protected abstract void SendRequest(RequestMessage request);

        /// <summary>
        /// Sends a request packet to the Selvinex device.
        /// </summary>
        /// <param name="request">Request to send</param>
        /// <exception cref="ProtocolSocketError">Socket send failed</exception>
        public void Send(RequestMessage request)
        {
            try
            {
                lock (logger)
                {
                    // A send that throws raises no OnSend event; listeners only see requests
                    // handed off without error.
                    SendRequest(request);
                }
            }
            catch (Exception e)
            {
                throw new ProtocolSocketError(ProtocolSocketErrorCode.SendFailed, this, e);
            }
            OnSend(new SendEvent(this, request));
        }

        /// <summary>
        /// Signaled, if a packet is sending.
        /// </summary>
        public event Action<SendEvent> OnSend = notifier =>
        {
        };

        public partial class SendEvent : TimeEvent
        {
            public SendEvent(object sender, RequestMessage request) : base(sender)
            {
                Request = request;
            }

            public RequestMessage Request
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return Strings.WordSequence(new object[] {
                    base.ToString(),
                    Request
                });
            }
        }

        /// <summary>
        /// Socket specific receive process.
        /// </summary>
        protected abstract void ReceiveResponse(out ResponseMessage response);

        /// <summary>
        /// Receives a response packet from the Selvinex device.
        /// Note, that the return response is null until the 
        /// response packet is completly read.
        /// </summary>
        /// <param name="response">Response packet or null</param>
        /// <exception cref="ProtocolSocketError">Socket receive failed</exception>
        public bool Receive(out ResponseMessage response)
        {
            try
            {
                lock (logger)
                {
                    // The subclass sets the response to null while a packet is still only partly
                    // read.
                    ReceiveResponse(out response);
                }
            }
            catch (Exception e)
            {
                throw new ProtocolSocketError(ProtocolSocketErrorCode.ReceiveFailed, this, e);
            }
            // A partial or missing response is reported as false, and no OnReceive event is
            // raised, so listeners see only complete packets.
            if (response != null) OnReceive(new ReceiveEvent(this, response));
            return response != null;
        }

        public partial class ReceiveEvent : TimeEvent
        {
            public ReceiveEvent(object sender, ResponseMessage response) : base(sender)
            {
                Response = response;
            }

            public ResponseMessage Response
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return Strings.WordSequence(new object[] {
                    base.ToString(),
                    Response
                });
            }
        }

        /// <summary>
        /// Signaled, if a packet is received.
        /// </summary>
        public event Action<ReceiveEvent> OnReceive = notifier =>
        {
        };

        /// <summary>
        /// Socket specific query process.
        /// </summary>
        /// <param name="request">Request to send</param>
        /// <param name="response">Response received</param>
        protected abstract void QueryCommand(RequestMessage request, out ResponseMessage response);

        /// <summary>
        /// Queries a request packet to the Selvinex device.
        /// The output response is null, if no response is available.
        /// </summary>
        /// <param name="request">Request to send</param>
        /// <param name="response">Response received</param>
        /// <exception cref="ProtocolSocketError">Socket query failed</exception>
        public bool Query(RequestMessage request, out ResponseMessage response)
        {
            try
            {
                // Unlike the other actions, no lock on the logger is taken around this call.
                QueryCommand(request, out response);
            }
            catch (Exception e)
            {
                throw new ProtocolSocketError(ProtocolSocketErrorCode.QueryFailed, this, e);
            }
            // Returns false and raises no event when no response is available, even though the
            // request was sent.
            if (response != null) OnQuery(new QueryEvent(this, request, response));
            return response != null;
        }

        public partial class QueryEvent : TimeEvent
        {
            public QueryEvent(object sender, RequestMessage request, ResponseMessage response) : base(sender)
            {
                Request = request;
                Response = response;
            }

            public RequestMessage Request
            {
                get;
                private set;
            }

            public ResponseMessage Response
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return Strings.WordSequence(new object[] {
                    base.ToString(),
                    Request,
                    Response
                });
            }
        }

        /// <summary>
        /// Signaled, if a packet is requesting.
        /// </summary>
        public event Action<QueryEvent> OnQuery = notifier =>
        {
        };

        /// <summary>
        /// Socket specific search process.
        /// </summary>
        /// <param name="command">Command for the search test</param>
        /// <returns>List of members</returns>
        protected abstract byte[] SearchMembers(SmpCmdCode command);

        /// <summary>
        /// Searchs for member ids in the network which accepts a specific command.
        /// </summary>
        /// <returns>List of members ids</returns>
        public byte[] Search()
        {
            // Collecting into a list lets an empty result stand when the member search fails.
            var response = new System.Collections.Generic.List<byte>();
            try
            {
                lock (logger)
                {
                    // Members are searched with the GET_CONFIG_EXT command. If SearchMembers
                    // throws, or returns null so that AddRange throws, the exception is dropped
                    // and the result is an empty array.
                    response.AddRange(SearchMembers(SmpCmdCode.GET_CONFIG_EXT));
                }
            }
            catch
            {
            }
            // OnSearch is raised on every call, also with an empty member list after a failure.
            // Each ToArray call makes a new array, so a listener changing Members does not change
            // the array returned to the caller.
            OnSearch(new SearchEvent(this, response.ToArray()));
            return response.ToArray();
        }

        /// <summary>
        /// Signaled, if the socket is searching.
        /// </summary>
        public event Action<SearchEvent> OnSearch = notifier =>
        {
        };

        public partial class SearchEvent : TimeEvent
        {
            public SearchEvent(object sender, byte[] members) : base(sender)
            {
                Members = members;
            }

            public byte[] Members
            {
                get;
                private set;
            }

            public override string ToString()
            {
                return Strings.WordSequence(new object[] {
                    base.ToString(),
                    string.Join(" ", Members)
                });
            }
        }

        /// <summary>
        /// The listener will be signed on to all events.
        /// </summary>
        public virtual void Subscribe(IListener listener)
        {
            // Each call adds the handler again, so subscribing the same listener twice delivers
            // every event to it twice.
            OnInitialize += listener.OnEvent;
            OnDeinitialize += listener.OnEvent;
            OnReset += listener.OnEvent;
            OnSend += listener.OnEvent;
            OnReceive += listener.OnEvent;
            OnQuery += listener.OnEvent;
            OnSearch += listener.OnEvent;
        }

        /// <summary>
        /// The listener will be signed off from all events.
        /// </summary>
        public virtual void Unsubscribe(IListener listener)
        {
            // Each removal takes off one subscription; a listener subscribed twice needs two
            // calls, and removing one that was never added has no effect.
            OnInitialize -= listener.OnEvent;
            OnDeinitialize -= listener.OnEvent;
            OnReset -= listener.OnEvent;
            OnSend -= listener.OnEvent;
            OnReceive -= listener.OnEvent;
            OnQuery -= listener.OnEvent;
            OnSearch -= listener.OnEvent;
        }

        /// <summary>
        /// Query of the sockets that send once (USB, TCP): waits max(Processing, 1000) ms for a
        /// reply the request accepts.
        /// </summary>
        protected void QueryOnce(RequestMessage request, out ResponseMessage response)
        {
            Send(request);
            DateTime timeout = DateTime.Now.AddMilliseconds(Math.Max(request.Processing, 1000));
            while (timeout > DateTime.Now)
            {
                if (Receive(out response))
                    if (request.CanTrigger(response))
                        return;
                System.Threading.Thread.Sleep(1);
            }
            response = null;
        }

        /// <summary>
        /// Search of the sockets that send once (USB, TCP): sends the command to every address and
        /// collects the addresses that answer within one second, in ascending order.
        /// </summary>
        protected byte[] SearchAll(SmpCmdCode command)
        {
            var members = new System.Collections.Generic.List<byte>();
            for (int address = 0; address <= byte.MaxValue; ++address)
                SendRequest(new RequestMessage((byte)address, command));
            DateTime timeout = DateTime.Now.AddSeconds(1.0);
            while (timeout > DateTime.Now)
            {
                ResponseMessage response;
                ReceiveResponse(out response);
                if (response == null)
                    System.Threading.Thread.Sleep(1);
                else if (!members.Contains(response.Address))
                    members.Add(response.Address);
            }
            members.Sort();
            return members.ToArray();
        }
    }

    /// <summary>
    /// The class ProtocolSocketError holds the error code
    /// of the enumeration ProtocolSocketErrorCode.
    /// </summary>
    internal partial class ProtocolSocketError : ErrorInfo
    {
        /// <summary>
        /// The message is the localized text of the code, followed by the socket's port.
        /// </summary>
        public ProtocolSocketError(ProtocolSocketErrorCode code, ProtocolSocket socket, Exception inner)
            : base(Strings.WordSequence(Localizer.GetString(code), socket.Port), inner)
        {
            Socket = socket;
        }

        /// <summary>
        /// Protocol socket which reported the error.
        /// </summary>
        public ProtocolSocket Socket
        {
            get;
            private set;
        }
    }
}
