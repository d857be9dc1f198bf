namespace Selvinex.IO;

using Selvinex.Common;
using Selvinex.Wrapping;
using System;
using System.Text;

/// <summary>
///     Communication port class for Vector CAN connections.
/// </summary>
internal partial class VectorCan : CanPort
{
    /// <summary>
    ///     Constant identifying the interface vendor of Vector CAN port:
    ///     <para> - Vector: Reserved for Vector type ports </para>
    /// </summary>
    public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Vector;
    /// <summary>
    ///     Constant string identifying device channel prefix.
    /// </summary>
    private const string CHANNEL_PREFIX = "Channel";

    /// <summary>
    ///     Gets device channel index.
    /// </summary>
    public byte Index
    {
        get => index;
        private set => index = value;
    }
    /// <summary>
    ///     Exclusive device channel index.
    /// </summary>
    private byte index;

    public VectorCan(byte index, CanPortBaudRate rate) : base(INTERFACE_VENDOR, CHANNEL_PREFIX + index, rate) => Index = index;

    /// <summary>
    ///     XL driver handle to manage port access.
    /// </summary>
    private nint handle;

    /// <summary>
    ///     Computes port access mask (application Rx & Tx).
    /// </summary>
    private ulong Access => (ulong)(1L << Index);

    /// <summary>
    ///     Attempts to convert the string representation of Vector CAN port to its equivalent;
    ///     a return value indicates whether the conversion succeeded or failed.
    /// </summary>
    /// <param name="s"> A string containing the name of Vector CAN port to convert </param>
    /// <param name="result"> When this method returns, contains a Vector CAN port equivalent of the string contained in name, if the conversion succeeded </param>
    /// <returns> True if <paramref name="s"/> was converted successfully, otherwise false </returns>
    public static bool TryParse(string s, out VectorCan result)
    {
        result = null;
        var words = Strings.GetWords(s);
        // Expected form is four words: interface type, vendor, "Channel" followed by the index,
        // and the speed symbol followed by a baud rate name.
        if (words.Length == 4)
            if (words[0] == INTERFACE_TYPE.ToString())
                if (words[1] == INTERFACE_VENDOR.ToString())
                    if (words[2].StartsWith(CHANNEL_PREFIX))
                        if (byte.TryParse(words[2][7..], out var index))
                            if (words[3].StartsWith(BAUD_PREFIX))
                                if (Enum.TryParse(words[3][1..], out CanPortBaudRate rate))
                                    result = new VectorCan(index, rate);
        return result != null;
    }

    /// <summary>
    ///     Gets buffered not flipped Rx frame.
    /// </summary>
    /// <param name="frame"> CAN frame received (ignored identifier bits filled with zeros) </param>
    /// <param name="state"> CAN port bus state </param>
    protected override void ReceiveFrame(out CanFrame frame, ref CanPortBusState state)
    {
        frame = null;
        // Only the messages queued at this moment are examined, so one call cannot loop forever on
        // a busy bus.
        Vxlapi.Assert(Vxlapi.xlGetReceiveQueueLevel(handle, out var level));
        if (level > 0)
        {
            var buffer = new VxlapiBusMessage[1];
            // Messages are taken one at a time; chip state messages update state and the loop
            // continues, while the first plain data frame ends the call and leaves later messages
            // queued.
            for (var i = 0u; i < level; ++i)
            {
                var count = (uint)buffer.Length;
                Vxlapi.Assert(Vxlapi.xlReceive(handle, ref count, buffer));
                if (count > 0)
                    if (buffer[0].Type == VxlapiMessageType.ReceiveMessage)
                        if (buffer[0].Data.Can.Flags == VxlapiCanFlags.None)
                        {
                            // Data length is clamped to 8 bytes and the DLC to 15, so an oversized
                            // length from the driver cannot exceed the classic CAN frame limits.
                            frame = new CanFrame(buffer[0].Data.Can.Identifier, Math.Min(buffer[0].Data.Can.Length, 8), Math.Min(buffer[0].Data.Can.Length, 15), buffer[0].Data.Can.Frame);
                            return;
                        }
                        else { }
                    else if (buffer[0].Type == VxlapiMessageType.ChipState)
                        switch (buffer[0].Data.Chip.State)
                        {
                            case VxlapiBusState.Active: state = CanPortBusState.Active; break;
                            case VxlapiBusState.Warning: state = CanPortBusState.Warning; break;
                            case VxlapiBusState.Passive: state = CanPortBusState.Passive; break;
                            case VxlapiBusState.Off: state = CanPortBusState.Off; break;
                            // Unknown chip states leave the previous bus state unchanged.
                            default: break;
                        }
            }
        }
    }
    /// <summary>
    ///     Adds CAN identifier range filtered on reception.
    /// </summary>
    /// <param name="first"> First CAN identifier in closed range </param>
    /// <param name="last"> Last CAN identifier in closed range </param>
    protected override void AcceptRange(uint first, uint last) => Vxlapi.Assert(Vxlapi.xlCanAddAcceptanceRange(handle, Access, first, last));
    /// <summary>
    ///     Sends raw CAN frame via Vector device.
    /// </summary>
    /// <param name="frame"> CAN frame sent (with minimal data length) </param>
    protected override void SendFrame(CanFrame frame)
    {
        var message = new VxlapiBusMessage
        {
            Type = VxlapiMessageType.TransmitMessage
        };
        message.Data.Can.Identifier = frame.Identifier;
        message.Data.Can.Length = frame.Dlc;
        // Remote frames carry only a DLC and no payload, so the data bytes are set only for data
        // frames.
        if (frame is RemoteFrame)
            message.Data.Can.Flags = VxlapiCanFlags.RemoteFrame;
        else
            message.Data.Can.Frame = frame.Value;
        var count = 1u;
        Vxlapi.Assert(Vxlapi.xlCanTransmit(handle, Access, ref count, new VxlapiBusMessage[] { message }));
    }

    /// <summary>
    ///     Opens CAN port.
    /// </summary>
    protected override void OpenCan()
    {
        Vxlapi.Assert(Vxlapi.xlOpenDriver());
        var driver = default(VxlapiDriverConfiguration);
        Vxlapi.Assert(Vxlapi.xlGetDriverConfig(ref driver));
        // Only a physical CAN channel whose mask matches this index is opened; if none matches,
        // handle stays unset and activation below fails through Assert.
        foreach (var channel in driver.Channels)
            if (channel.ChannelMask == Access)
                if (channel.BusOptions.Bus == VxlapiBusType.Can)
                    if (channel.ChannelType != VxlapiHardwareType.Virtual)
                    {
                        // Init access is requested only when the bit rate must change, so a
                        // channel already at the right rate can be shared with other applications.
                        var permission
                            = channel.BusOptions.Bitrate == (uint)Rate
                            ? 0ul
                            : Access;
                        Vxlapi.Assert(Vxlapi.xlOpenPort(out handle, Encoding.ASCII.GetBytes(GetType().Name), Access, ref permission, 0x8000, 0x3, VxlapiBusType.Can));
                        if (channel.BusOptions.Bitrate != (uint)Rate)
                            Vxlapi.Assert(Vxlapi.xlCanSetChannelBitrate(handle, Access, (uint)Rate));
                        Vxlapi.Assert(Vxlapi.xlCanSetChannelMode(handle, Access, 0, 0));
                        // Receive mode and acceptance are set before activation so the first
                        // queued messages already follow this configuration.
                        Vxlapi.Assert(Vxlapi.xlCanSetReceiveMode(handle, 1, 0));
                        Vxlapi.Assert(Vxlapi.xlCanSetChannelAcceptance(handle, Access, 0xfff, 0xfff, 1));
                        break;
                    }
        Vxlapi.Assert(Vxlapi.xlActivateChannel(handle, Access, VxlapiBusType.Can, 0));
    }
    /// <summary>
    ///     Closes CAN port.
    /// </summary>
    protected override void ClosePort()
    {
        // Teardown runs in reverse order of OpenCan: deactivate, close port, then close driver.
        Vxlapi.Assert(Vxlapi.xlDeactivateChannel(handle, Access));
        Vxlapi.Assert(Vxlapi.xlClosePort(handle));
        Vxlapi.Assert(Vxlapi.xlCloseDriver());
    }
    /// <summary>
    ///     Flushes port buffer(s).
    /// </summary>
    protected override void FlushPort()
    {
        Vxlapi.Assert(Vxlapi.xlFlushReceiveQueue(handle));
        Vxlapi.Assert(Vxlapi.xlCanFlushTransmitQueue(handle, Access));
    }

    /// <summary>
    ///     Finds Vector devices corresponding to application internal requirements.
    /// </summary>
    /// <returns> Byte indexes of Vector devices (empty if none is available) </returns>
    public static byte[] Find()
    {
        var task = new VectorCanScan();
        task.Launch();
        // The scan is given up to three seconds; if it does not finish, Result still holds its
        // initial empty array.
        task.Terminate(3_000);
        return task.Result;
    }
}
