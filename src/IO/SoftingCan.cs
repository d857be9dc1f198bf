using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
  /// <summary>
  /// Specializes the generic CAN port interface for USB devices distributed by Softing.
  /// </summary>
  class SoftingCan : CanPort
  {
    /// <summary>
    /// Interface vendor of CAN ports implemented with Softing devices.
    /// </summary>
    public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Softing;

    // Reserve exclusive communication port access.
    private uint handle;

    /// <summary>
    /// Bit timing, filter codes and masks, passed again on every CANL2_initialize_fifo_mode call,
    /// so changes made by AcceptRange stay in place across reinitialisation.
    /// </summary>
    private Canl2InitializationSettings settings = null;

    // Record applied accept ranges for configuration for exact program initialization state recovery.
    private List<ulong> filter = null;

    /// <summary>
    /// Creates a Softing USB CAN port instance.
    /// </summary>
    /// <param name="channel">Channel name of the transceiver to connect to.</param>
    /// <param name="rate">Data rate to utilize for communication.</param>
    public SoftingCan(
      string channel, CanPortBaudRate rate)
      : base(INTERFACE_VENDOR, channel, rate)
    {
      // Create settings object.
      this.settings = new Canl2InitializationSettings();

      // Account for baudrate.
      if (Rate == CanPortBaudRate.KBaud50)
      {
        // Initialize 50 kBits/s settings.
        settings.Prescaler = 8;
        // Each rate keeps the same number of time quanta per bit, 1 + Tseg1 + Tseg2, and changes
        // only the prescaler. For example, 50 kBit/s uses 20 quanta with prescaler 8, and 100
        // kBit/s halves the prescaler to 4.
        settings.Sjw = 4;
        settings.Tseg1 = 11;
        settings.Tseg2 = 8;
      }
      else if (Rate == CanPortBaudRate.KBaud100)
      {
        // Initialize 100 kBits/s settings.
        settings.Prescaler = 4;
        settings.Sjw = 4;
        settings.Tseg1 = 11;
        settings.Tseg2 = 8;
      }
      else if (Rate == CanPortBaudRate.KBaud125)
      {
        // Initialize 125 kBits/s settings.
        settings.Prescaler = 4;
        // From 125 kBit/s up, each bit has 16 quanta (1 + 8 + 7). Halving the prescaler from 4 to
        // 2 to 1 doubles the rate each time.
        settings.Sjw = 1;
        settings.Tseg1 = 8;
        settings.Tseg2 = 7;
      }
      else if (Rate == CanPortBaudRate.KBaud250)
      {
        // Initialize 250 kBits/s settings.
        settings.Prescaler = 2;
        settings.Sjw = 1;
        settings.Tseg1 = 8;
        settings.Tseg2 = 7;
      }
      else if (Rate == CanPortBaudRate.KBaud500)
      {
        // Initialize 500 kBits/s settings.
        settings.Prescaler = 1;
        settings.Sjw = 1;
        settings.Tseg1 = 8;
        settings.Tseg2 = 7;
      }
      else if (Rate == CanPortBaudRate.KBaud1000)
      {
        // Initialize 1 MBits/s settings.
        settings.Prescaler = 1;
        // At 1 MBit/s the prescaler is already 1, so the bit is shortened to 8 quanta (1 + 4 + 3)
        // instead.
        settings.Sjw = 1;
        settings.Tseg1 = 4;
        settings.Tseg2 = 3;
      }

      // Set control register flags.
      settings.ControlRegister = 251;

      // Synchronize settings.
      settings.EventHandle = (unchecked((int)-1));

      // Allocate filter list.
      filter = new List<ulong>();
    }

    /// <summary>
    /// Creates a Softing USB CAN port instance from port path.
    /// </summary>
    /// <param name="s">Port path string.</param>
    /// <param name="result">Created port, or null.</param>
    /// <returns>True, on success.</returns>
    /// <remarks>Used to automatically recreate ports from saved path strings.</remarks>
    public static bool TryParse(string s, out SoftingCan result)
    {
      // Initialize to null.
      result = null;

      // Split to words.
      string[] words = Strings.GetWords(s);

      // Have 4 words.
      if (words.Length == 4)
      {
        // Interface type is CAN.
        if (words[0] == CommunicationPortInterfaceType.CAN.ToString() &&
          // Interface vendor is Softing.
          words[1] == CommunicationPortInterfaceVendor.Softing.ToString() &&
          // Forth word is hexadecimal number prefixed with '0'.
          words[3].StartsWith("0"))
        {
          // Rate defined by forth word is supported.
          CanPortBaudRate rate;
          // The fourth word must be "0" followed by an enum name or number that Enum.TryParse
          // accepts. Any other rate leaves result null.
          if (Enum.TryParse(words[3].Substring(1), out rate))
          {
            // Set result to new port.
            result = new SoftingCan(words[2], rate);
          }
        }
      }

      // Return success.
      return result != null;
    }

    /// <summary>
    /// Attempts to open the Softing CAN port.
    /// </summary>
    protected override void OpenCan()
    {
      // Generate the address bytes.
      byte[] addressBytes = Encoding.ASCII.GetBytes(Channel);

      // Enforce maximum terminated string length.
      Array.Resize(ref addressBytes, 80);

      // Open the port reserving its handle.
      Canl2.Assert(Canl2.INIL2_initialize_channel(out this.handle, addressBytes));

      // Disable all filters, as nothing is accepted without any filter.
      settings.AccCodeStd = settings.AccMaskStd = settings.AccCodeExt = -1;
      // Setting every code and mask to -1 means all identifiers are accepted after open, and the
      // filter list is cleared to match.
      settings.AccMaskExt = -1;

      // Apply all settings with reserved port handle.
      Canl2.Assert(Canl2.CANL2_initialize_fifo_mode(this.handle, this.settings));

      // Nothing accepted.
      this.filter.Clear();
    }

    /// <summary>
    /// Attempts to close the Softing CAN port.
    /// </summary>
    protected override void ClosePort()
    {
      // Close the port reserving its handle.
      Canl2.Assert(Canl2.INIL2_close_channel(this.handle));
    }

    /// <summary>
    /// Flushes all received and transmitted messages.
    /// </summary>
    protected override void FlushPort()
    {
      // Reset receive FIFO.
      Canl2.Assert(Canl2.CANL2_reset_rcv_fifo(this.handle));
    }

    /// <summary>
    /// Sends a CAN frame via the USB CAN port.
    /// </summary>
    /// <param name="frame">CAN frame to send.</param>
    protected override void SendFrame(CanFrame frame)
    {
      // Frame is remote frame.
      if (frame is RemoteFrame)
      {
        // Send RTR remote command CAN frame.
        Canl2.Assert(Canl2.CANL2_send_remote(this.handle, frame.Identifier, (frame.Identifier <= 0x7FF) ? 0 : 1, frame.Dlc));
      }
      else
      {
        // Send non-RTR data CAN frame.
        Canl2.Assert(Canl2.CANL2_send_data(this.handle, frame.Identifier, (frame.Identifier <= 0x7FF) ? 0 : 1, frame.Dlc, frame.Data));
      }
    }

    /// <summary>
    /// Receives a CAN frame via the USB CAN port.
    /// </summary>
    /// <param name="frame">CAN frame received if available; null otherwise.</param>
    /// <param name="state">Bus state, updated on bus status messages.</param>
    protected override void ReceiveFrame(out CanFrame frame, ref CanPortBusState state)
    {
      // Initialize frame to null.
      frame = null;

      // Check receive FIFO level.
      Canl2ReturnCode fifoLevel = Canl2.CANL2_read_rcv_fifo_level(this.handle);
      // Assert is called before the level is used. A successful call returns the count of waiting
      // entries cast to a return code.
      Canl2.Assert(fifoLevel);

      // Check whether at least one message is available.
      if ((int)fifoLevel > 0)
      {
        // Allocate CAN message.
        Canl2CanMessage message = new Canl2CanMessage();
        // Holds the kind of entry just read, either data or bus status, which decides how the
        // message is interpreted.
        Canl2ReturnCode returnCode;

        // Cast FIFO level to input count.
        ushort inputCount = (ushort)(int)fifoLevel;

        // Initialize output count to zero.
        ushort outputCount = 0;

        // Attempt to read all fifo messages.
        while (outputCount < inputCount)
        {
          // Read the next message.
          Canl2.Assert(returnCode = Canl2.CANL2_read_ac(this.handle, message));

          // Message is data CAN message.
          if (returnCode == Canl2ReturnCode.NewData)
          {
            // Adopt message to buffer and exit.
            frame = new CanFrame(message.Identifier, Math.Min(message.DataLength & 0xF, 8), (message.DataLength & 0xF), message.Frame);
            // Only one data frame is returned per call, and later FIFO entries stay queued. The
            // length nibble is clamped to 8 data bytes, while the raw nibble is still passed on as
            // the DLC.
            break;
          }
          // Message is error message.
          else if (returnCode == Canl2ReturnCode.BusStatus)
          {
            // Determine bus status.
            switch (message.BusState)
            {
              // Bus is active.
              case 0:
                // Bus status entries update state and reading continues. Values other than 0, 1
                // and 2 leave state unchanged.
                state = CanPortBusState.Active;
                break;

              // Bus is passive.
              case 1:
                state = CanPortBusState.Passive;
                break;

              // Bus is off.
              case 2:
                state = CanPortBusState.Off;
                break;
            }
          }

          // Increment output count.
          outputCount++;
        }
      }
    }

    /// <summary>
    /// Accepts messages by identifier.
    /// </summary>
    /// <param name="first">Identifier to be accepted.</param>
    /// <param name="last">Identifier to be accepted.</param>
    protected override void AcceptRange(uint first, uint last)
    {
      // Record applied accept range for configuration for exact program initialization state recovery.
      this.filter.Add(((ulong)first) << 32 | last);

      // Determine longest prefix.
      uint code = 0x00000000;
      // The code is the largest upper bound among all ranges recorded since open, not just the
      // newest one.
      foreach (ulong range in this.filter)
      {
        if (code < (uint)range)
        {
          code = (uint)range;
        }
      }

      // Determine shortest difference.
      uint diff = 0x00000000;
      foreach (ulong range in this.filter)
      {
        // Every identifier in every range is compared with the code. Bits that differ anywhere
        // become don't-care bits. For example, ranges 0x100 to 0x101 and 0x103 to 0x103 give code
        // 0x103 and diff 0x003, so the mask after inversion admits 0x100 to 0x103. The loop runs
        // once per identifier, so very wide ranges are slow.
        for (uint i = (uint)(range >> 32); i <= (uint)range; i++)
        {
          diff |= code ^ i;
        }
      }
      // After inversion, set bits in the mask mark positions that must match the code.
      diff = ~diff;

      // Check if first address is standard.
      if (code <= 0x7FF)
      {
        // Set standard filter.
        this.settings.AccCodeStd = unchecked((int)(code & ((int)(this.settings.AccMaskStd = unchecked((int)(diff & 0x7FF))))));

        // Disable extended filter.
        this.settings.AccCodeExt = this.settings.AccMaskExt = unchecked((int)0xFFFFFFFF);
      }
      else
      {
        // Disable standard filter.
        this.settings.AccCodeStd = this.settings.AccMaskStd = unchecked((int)0xFFFFFFFF);

        // Set extended filter.
        this.settings.AccCodeExt = unchecked((int)(code & ((int)(this.settings.AccMaskExt = unchecked((int)diff)))));
      }

      // Reset FIFO.
      Canl2.Assert(Canl2.CANL2_reinitialize(this.handle));

      // Apply all settings with reserved port handle.
      Canl2.Assert(Canl2.CANL2_initialize_fifo_mode(this.handle, this.settings));

    }

    /// <summary>
    /// Scans for available Softing CAN 2.0B USB interfaces.
    /// </summary>
    /// <returns>Array of strings containing SoftingCan constructor parameters for available interfaces.</returns>
    public static string[] Find()
    {
      // Launch scan task.
      SoftingCanScan scan = new SoftingCanScan();
      // The scan runs on a task thread with a timeout of 3000. If it has not finished, Result may
      // still be the initial empty array.
      scan.Launch();

      // Wait for scan ot finish.
      scan.Terminate(3000);

      // Return detected interfaces.
      return scan.Result;
    }
  }
}
