namespace Selvinex.IO;

using Selvinex.Common;
using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
///     Communication port class for TCP connections.
/// </summary>
internal partial class TcpPort : FlowPort
{
    /// <summary>
    ///     Constant identifying the interface type of TCP port:
    ///     <para> - TCP: Reserved for TCP type ports </para>
    /// </summary>
    public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.TCP;
    /// <summary>
    ///     Constant identifying the interface vendor of TCP port:
    ///     <para> - Generic: Reserved for TCP type ports </para>
    /// </summary>
    public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Generic;

    /// <summary>
    ///     Remote TCP client connected to remote TCP server.
    /// </summary>
    private TcpClient tcp;

    public TcpPort(IPEndPoint endpoint) : base(INTERFACE_TYPE, INTERFACE_VENDOR, endpoint.ToString())
    {
        Endpoint = endpoint;
    }

    /// <summary>
    ///     Constructor associating TCP port with a TCP client.
    /// </summary>
    /// <param name="tcp"> Remote TCP client </param>
    public TcpPort(TcpClient tcp) : this(tcp.Client.RemoteEndPoint as IPEndPoint)
    {
        this.tcp = tcp;
        // Active mirrors the socket state at construction, so a client that is already connected
        // starts as an active port without going through OpenPort.
        Active = tcp.Connected;
    }

    /// <summary>
    ///     Gets the remote endpoint of a TCP port connection.
    /// </summary>
    public IPEndPoint Endpoint
    {
        get => endpoint;
        private set => endpoint = value;
    }
    /// <summary>
    ///     Exclusive IPEndpoint.
    /// </summary>
    private IPEndPoint endpoint;

    /// <summary>
    ///     Attempts to convert the string representation of a TCP port to its equivalent;
    ///     a return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="s"> A string containing the name of a TCP port to convert </param>
    /// <param name="result"> When this method returns, contains a TCP port equivalent of the string contained in name, if the conversion succeeded </param>
    /// <returns> True if <paramref name="s"/> was converted successfully, otherwise false </returns>
    public static bool TryParse(string s, out TcpPort result)
    {
        result = null;
        // Expected form is three words: interface type, vendor and endpoint; any other word count
        // leaves result null and returns false.
        var words = Strings.GetWords(s);
        if (words.Length == 3)
            if (words[0] == INTERFACE_TYPE.ToString())
                if (words[1] == INTERFACE_VENDOR.ToString())
                    if (Utils.TryParseEndpoint(words[2], out var endpoint))
                        result = new TcpPort(endpoint);
        return result != null;
    }

    /// <summary>
    ///     Opens a TCP port connection.
    /// </summary>
    protected override void OpenPort()
    {
        // A new client is created on every open, because a closed TcpClient cannot be reconnected;
        // this replaces any client passed to the constructor.
        tcp = new TcpClient();
        tcp.Connect(Endpoint);
    }
    /// <summary>
    ///     Closes a TCP port connection.
    /// </summary>
    protected override void ClosePort() => tcp.Close();
    /// <summary>
    ///     Flushes port read buffer discarding all incoming data. Writing buffer is not altered.
    /// </summary>
    protected override void FlushPort()
    {
        // Only bytes already buffered are discarded; data arriving after Available is read is kept
        // for the next receive.
        if (tcp.Available > 0)
            tcp.Client.Receive(new byte[tcp.Available]);
    }
    /// <summary>
    ///     Sends raw data via TCP port. Does not wait for unit response and does not return values.
    /// </summary>
    /// <param name="data"> Byte[] data </param>
    protected override void SendData(byte[] data) => _ = tcp.Client.Send(data);
    /// <summary>
    ///     Reads data from TCP port. Can retrieve up to specified amount of bytes.
    /// </summary>
    /// <param name="limit"> Maximum amount of bytes to read </param>
    /// <param name="data"> Byte[] data read from the port </param>
    protected override void ReceiveData(int limit, out byte[] data)
    {
        // Null rather than an empty array signals that nothing was pending.
        data = null;
        if (tcp.Available > 0)
        {
            // Reading at most Available bytes keeps Receive from blocking; for example with 40
            // bytes pending and a limit of 16, only 16 are taken and 24 remain queued.
            var buffer = new byte[Math.Min(tcp.Available, limit)];
            data = buffer;
            tcp.Client.Receive(buffer);
        }
    }

    /// <summary>
    ///     Checks if a TCP port is alive.
    /// </summary>
    /// <param name="timeout"> Check timeout in milliseconds </param>
    /// <param name="alive"> True if TCP port polled successfully, false otherwise </param>
    /// <exception cref="CommunicationPortError"> TCP communication poll failed </exception>
    public void Check(int timeout, out bool alive)
    {
        try
        {
            // Polling and reading Available happen under the logger lock so a check cannot
            // interleave with other operations guarded by the same lock.
            lock (logger)
            {
                // A null client means the port was never opened, so it is reported as not alive
                // instead of failing.
                if (tcp != null)
                    alive = tcp.Connected && (tcp.Available > 0 || !tcp.Client.Poll(timeout * 1000, SelectMode.SelectRead));
                else
                    alive = false;
            }
        }
        catch (Exception exception)
        {
            // Any socket failure during the poll is wrapped, so callers see only
            // CommunicationPortError.
            throw new CommunicationPortError(TcpPortErrorCode.CheckFailed, this, exception);
        }
        // Active is updated from the poll result before listeners are notified, so handlers see
        // the new state.
        OnCheck(new CheckEvent(this, Active = alive));
    }

    /// <summary>
    ///     Check event occurs when TCP port check succeeds.
    /// </summary>
    public event Action<CheckEvent> OnCheck = delegate { };

    /// <summary>
    ///     Subscribes listener on an asynchronous incoming communication port data event.
    /// </summary>
    /// <param name="listener"> Event handler (delegate) </param>
    public override void Subscribe(IListener listener)
    {
        base.Subscribe(listener);
        // Listeners get check events in addition to the base port events; Unsubscribe must remove
        // both to avoid leaking the handler.
        OnCheck += listener.OnEvent;
    }
    /// <summary>
    ///     Unsubscribes listener on an asynchronous incoming communication port data event.
    /// </summary>
    /// <param name="listener"> Event handler (delegate) </param>
    public override void Unsubscribe(IListener listener)
    {
        base.Unsubscribe(listener);
        OnCheck -= listener.OnEvent;
    }

    /// <summary>
    ///     Check event arguments.
    /// </summary>
    public partial class CheckEvent : TimeEvent
    {
        public CheckEvent(TcpPort port, bool alive) : base(port) => Alive = alive;

        /// <summary>
        ///     Gets logic value indicating if TCP port is alive.
        /// </summary>
        public bool Alive
        {
            get => alive;
            private set => alive = value;
        }
        /// <summary>
        ///     Exclusive logic value indicating if TCP port is alive.
        /// </summary>
        private bool alive;

        /// <summary>
        ///     Converts the value of the current object to its equivalent string representation.
        /// </summary>
        /// <returns> String representation of the value of the current object </returns>
        public override string ToString() => Strings.WordSequence(base.ToString(), Alive);
    }
}
