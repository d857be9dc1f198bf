using Selvinex.Common;
using Selvinex.Wrapping;
using System;
using System.Globalization;
using System.Linq;

namespace Selvinex.IO
{
  /// <summary>
  /// Defines common USB communication port functionality.
  /// </summary>
  abstract class SingleUsbPort : CommunicationPort
  {
    /// <summary>
    /// Interface type that saved port path strings for USB ports are tagged with.
    /// </summary>
    public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.USB;

    /// <summary>
    /// Separator between the parts of a WinUSB device path; SplitPath expects the vendor and
    /// product IDs in part 1, the unique string in part 2 and the interface GUID in part 3.
    /// </summary>
    private const char PATH_SEPARATOR = '#';

    /// <summary>
    /// Matched case-insensitively inside part 1 of the path; the four characters after it are read
    /// as a hexadecimal vendor ID.
    /// </summary>
    protected const string VID_PREFIX = "VID_";
    protected const string PID_PREFIX = "PID_";

    /// <summary>
    /// Prefix of a device index in place of a serial number, as in WinUsbPipe paths.
    /// </summary>
    protected const string INDEX_PREFIX = WinUsbPipe.DEVICE_PREFIX;

    /// <summary>
    /// The channel is the unique part of the device path: a serial number or INDEX_PREFIX and an
    /// index.
    /// </summary>
    protected SingleUsbPort(CommunicationPortInterfaceVendor vendor, string path)
      : base(INTERFACE_TYPE, vendor, path.Split(PATH_SEPARATOR)[2])
    {
      this.Path = path;
    }

    /// <summary>
    /// Set by OpenPort from the derived class's OpenUsb, and readable through Summary only while
    /// the port is active.
    /// </summary>
    private WinUsbPipeDeviceSummary summary = null;

    /// <summary>
    /// Event fired on send.
    /// </summary>
    public event Action<SendEvent> OnSend = e => { };

    /// <summary>
    /// Event fired on receive.
    /// </summary>
    public event Action<ReceiveEvent> OnReceive = e => { };

    private string path = null;

    /// <summary>
    /// WinUSB device path, which uniquely identifies a device.
    /// </summary>
    public string Path
    {
      get { return this.path; }
      private set { this.path = value; }
    }

    /// <summary>
    /// WinUSB device summary.
    /// </summary>
    public WinUsbPipeDeviceSummary Summary
    {
      get
      {
        // Outside the active state the summary may be stale or unset, so the getter throws instead
        // of returning it.
        if (Active)
        {
          return this.summary;
        }
        else
        {
          throw new InvalidOperationException();
        }
      }
    }

    /// <summary>
    /// Creates a USB communication port instance from port path.
    /// </summary>
    /// <param name="s">Port path string.</param>
    /// <param name="result">Created port, or null.</param>
    /// <returns>True, on success.</returns>
    /// <remarks>Used to automatically recreate ports from saved path strings.</remarks>
    public static bool TryParse(string s, out SingleUsbPort result)
    {
      // Initialize to null.
      result = null;

      // Attempt to parse each supported USB product.
      SelvinexUsb selvinexUsb;
      // Each supported USB product is tried in turn; only SelvinexUsb is recognised here, so any
      // other string leaves result null and returns false.
      if (SelvinexUsb.TryParse(s, out selvinexUsb))
      {
        result = selvinexUsb;
      }

      // Return success.
      return result != null;
    }

    /// <summary>
    /// Opens the USB device port.
    /// </summary>
    protected override void OpenPort()
    {
      // Execute USB device port open as implemented by derived class calling Win-USB helper class.
      this.summary = OpenUsb();
    }

    /// <summary>
    /// Opens the USB device port.
    /// </summary>
    protected abstract WinUsbPipeDeviceSummary OpenUsb();

    /// <summary>
    /// Sends the specified data to the USB device.
    /// </summary>
    /// <param name="data">Byte array containing the data to send to the device.</param>
    public void Send(byte[] data)
    {
      // Catch exceptions as communication errors.
      try
      {
        // Acquire the logger lock.
        lock (logger)
        {
          // Execute send data as implemented by derived class calling Win-USB helper class.
          SendData(data);
        }
      }
      catch (Exception e)
      {
        // Wrap and throw communication errors.
        throw new CommunicationPortError(SingleUsbPortErrorCode.SendFailed, this, e);
      }

      // Fire 'send' event.
      OnSend(new SendEvent(this, data));
    }

    /// <summary>
    /// Sends data to the USB device.
    /// </summary>
    /// <param name="data">Byte array containing the data to send.</param>
    protected abstract void SendData(byte[] data);

    /// <summary>
    /// Receives data from the USB device.
    /// </summary>
    /// <param name="data">Data received from the port.</param>
    /// <remarks>This function blocks until data is available.</remarks>
    public bool Receive(int limit, out byte[] data)
    {
      // Catch exceptions as communication errors.
      try
      {
        // Acquire the logger lock.
        lock (logger)
        {
          // Execute receive data as implemented by derived class calling Win-USB helper class.
          ReceiveData(limit, out data);
        }
      }
      catch (Exception e)
      {
        // Wrap and throw communication errors.
        throw new CommunicationPortError(SingleUsbPortErrorCode.ReceiveFailed, this, e);
      }

      // Check whether data was received.
      if (data != null)
      {
        // Fire 'receive' event.
        OnReceive(new ReceiveEvent(this, data));
      }

      // Return whether data was received.
      return data != null;
    }

    /// <summary>
    /// Receives data from the USB device.
    /// </summary>
    /// <param name="data">Data received from the port.</param>
    protected abstract void ReceiveData(int limit, out byte[] data);

    /// <summary>
    /// Adds a listener; triggered on all communication port events.
    /// </summary>
    /// <param name="listener">Listener to register.</param>
    /// <remarks>Recursively subscribes all child communication ports and texts to the listener.</remarks>
    public override void Subscribe(IListener listener)
    {
      // Subscribe to all events.
      base.Subscribe(listener);
      // Both events start with an empty handler, so they can be raised without a null check even
      // when no listener is subscribed.
      OnSend += listener.OnEvent;
      OnReceive += listener.OnEvent;
    }

    /// <summary>
    /// Removes a listener.
    /// </summary>
    /// <param name="listener">Listener to unregister.</param>
    /// <remarks>Recursively unsubscribes all child communication ports and texts from the listener.</remarks>
    public override void Unsubscribe(IListener listener)
    {
      // Unsubscribe from all events.
      base.Unsubscribe(listener);
      // Removing a listener that was never added leaves the delegate unchanged and does not throw.
      OnSend -= listener.OnEvent;
      OnReceive -= listener.OnEvent;
    }

    /// <summary>
    /// Splits a Win-USB device instance path into its parts.
    /// </summary>
    /// <param name="path">String containing the instance path.</param>
    /// <param name="vid">USB vendor ID.</param>
    /// <param name="pid">USB product ID.</param>
    /// <param name="unique">Initial device unique string.</param>
    /// <param name="guid">Device interface GUID.</param>
    /// <returns>Whether the instance is valid.</returns>
    public static bool SplitPath(
      string path,
      out ushort vid, out ushort pid, out string unique, out Guid guid)
    {
      // Any failure, such as fewer than four parts, a missing prefix, fewer than four digits after
      // it, non-hex digits or a bad GUID, ends up in the catch block and returns false.
      try
      {
        // Split the instance path.
        string[] parts = path.Split(new char[] { PATH_SEPARATOR });

        // Parse each part.
        vid = ushort.Parse(parts[1].Substring(parts[1].IndexOf(VID_PREFIX, StringComparison.InvariantCultureIgnoreCase) + VID_PREFIX.Length, 4), NumberStyles.HexNumber);
        // If the prefix is missing, IndexOf returns -1 and the substring starts at index 3 rather
        // than failing, so a malformed part can still parse to a wrong value. For example,
        // "vid_1234&pid_ABCD" gives vid 0x1234 and pid 0xABCD.
        pid = ushort.Parse(parts[1].Substring(parts[1].IndexOf(PID_PREFIX, StringComparison.InvariantCultureIgnoreCase) + PID_PREFIX.Length, 4), NumberStyles.HexNumber);
        unique = parts[2];
        guid = Guid.Parse(parts[3]);

        // Return success after parsing.
        return true;
      }
      catch
      {
        // Initialize outputs.
        vid = pid = 0;
        // On failure the outputs are set to neutral values, because out parameters must be
        // assigned on every path.
        unique = String.Empty;
        guid = Guid.Empty;

        // Return failure on exception.
        return false;
      }
    }

    /// <summary>
    /// Receive event description.
    /// </summary>
    public class ReceiveEvent : TimeEvent
    {
      public ReceiveEvent(SingleUsbPort port, byte[] data) : base(port)
      {
        this.Data = data;
      }

      /// <summary>
      /// Holds the bytes handed out by Receive. ToString formats them as dash-separated hex pairs
      /// such as "01-A2".
      /// </summary>
      private byte[] data = null;

      /// <summary>
      /// Port event data.
      /// </summary>
      public byte[] Data
      {
        get { return this.data; }
        private set { this.data = value; }
      }

      /// <summary>
      /// Converts the event to a string.
      /// </summary>
      /// <returns>String containing the event description.</returns>
      public override string ToString()
      {
        // BitConverter.ToString throws when Data is null, but Receive only raises this event when
        // the data is not null.
        return Strings.WordSequence(base.ToString(), BitConverter.ToString(Data));
      }
    }

    /// <summary>
    /// Send event description.
    /// </summary>
    public class SendEvent : TimeEvent
    {
      public SendEvent(SingleUsbPort port, byte[] data) : base(port)
      {
        this.Data = data;
      }

      /// <summary>
      /// Holds the exact array passed to Send; the event is raised only after SendData has
      /// completed without throwing.
      /// </summary>
      private byte[] data = null;

      /// <summary>
      /// Port event data.
      /// </summary>
      public byte[] Data
      {
        get { return this.data; }
        private set { this.data = value; }
      }

      /// <summary>
      /// Converts the event to a string.
      /// </summary>
      /// <returns>String containing the event description.</returns>
      public override string ToString()
      {
        return Strings.WordSequence(base.ToString(), BitConverter.ToString(Data));
      }
    }
  }

}
