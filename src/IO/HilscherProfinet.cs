using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
  /// <summary>
  /// Class to wrap access to a Hilcher GmbH netX-based Profinet controller card.
  /// </summary>
  partial class HilscherProfinet : ProfinetPort
  {
    public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Hilscher;
    private const string CARD_PREFIX = "Card";
    private IntPtr dhandle, chandle;
    private Int32 counter;
    /// <summary>
    /// Card number backing the Card property; set only by the constructor path used in TryParse.
    /// </summary>
    private Byte pw;

    /// <summary>
    /// Gets the card number.
    /// </summary>
    public Byte Card
    {
      get { return pw; }
      private set { pw = value; }
    }

    public HilscherProfinet(Byte card)
      : base(INTERFACE_VENDOR, CARD_PREFIX + card)
    {
      Card = card;
    }

    /// <summary>
    /// Parses strings in the verbose scheme:
    /// <para>
    /// Profinet INTERFACE_VENDOR Card n
    /// </para>
    /// </summary>
    public static new bool TryParse(string s, out HilscherProfinet result)
    {
      result = null;
      var words = s.GetWords();
      // Any other word count leaves result null, so the method returns false rather than throwing.
      if (words.Length == 3)
      {
        Byte card;
        // Matches e.g. "Profinet Hilscher Card2" giving card 2; a suffix above 255 or non-numeric
        // fails Byte.TryParse and rejects the string.
        if (words[0] == CommunicationPortInterfaceType.Profinet.ToString() &&        // interface type?
            words[1] == CommunicationPortInterfaceVendor.Hilscher.ToString() &&      // obviously we're searching for specific tap vendor strings
            words[2].StartsWith(CARD_PREFIX) &&                                      // the hw instance comes next
            Byte.TryParse(                                                           // and it's supposed to be a number as well          
              words[2].Substring(CARD_PREFIX.Length),
              out card))
        {
          result = new HilscherProfinet(card);
        }
      }
      return (result != null);
    }

    /// <summary>
    /// Attempts to open the Profinet port and returns the open port if successful.
    /// </summary>
    protected override CyclicPortSlave[] OpenCyclicPort()
    {
      // open driver handle
      chandle = IntPtr.Zero;
      Cifx32dll.Assert(Cifx32dll.xDriverOpen(out dhandle));
      try
      {
        // enumerate the boards according to request
        Cifx32dllChannelInfo channel;
        Cifx32dll.Assert(Cifx32dll.xDriverEnumChannels(dhandle, Card, 0,
                         Marshal.SizeOf(typeof(Cifx32dllChannelInfo)), out channel));
        // Cards below firmware major version 3 are refused here, matching the filter applied by the
        // card scan.
        if (channel.FirmwareMajorVersion < 3)
        {
          throw new ErrorInfo(HilscherProfinetErrorCode.UnsupportedFirmware.GetString());
        }

        // open channel now
        Cifx32dll.Assert(Cifx32dll.xChannelOpen(dhandle, channel.BoardName, 0, out chandle));

        // enumerate available remote submodules
        List<HilscherProfinetSubmodule> submodules = new List<HilscherProfinetSubmodule>();
        // Walks submodule indexes from 1 upward; the first reply with a non-positive device handle
        // ends the list, so an empty configuration yields no submodules.
        for (ushort di = 1; ; ++di)
        {
          HilscherProfinetSubmodule submodule = (HilscherProfinetSubmodule)
            Bytes.ToStructure(AcyclicQuery(32, 37986, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((UInt32)1),
                                                                                   BitConverter.GetBytes(di) })), 0,
            typeof(HilscherProfinetSubmodule));

          if (submodule.DeviceHandle <= 0) break;
          submodules.Add(submodule);
        }

        // loop and query for each configured slave protocol layer instance
        List<HilscherProfinetSlave> slaves = new List<HilscherProfinetSlave>();

        Byte[] count = AcyclicQuery(32, 12040, BitConverter.GetBytes((UInt32)1));
        // The reply is read as 32-bit words and the first word is skipped, so fewer than two words
        // means not a single slave entry.
        if (count.Length / sizeof(UInt32) < 2)
        {
          throw new ErrorInfo(HilscherProfinetErrorCode.NoSlavesConfigured.GetString());
        }

        for (int j = 1; j < count.Length / sizeof(UInt32); ++j)
        {
          // Each entry after the first word carries a 16-bit slave handle in its low half; word j
          // starts at byte j*4, e.g. j=2 reads bytes 8 and 9.
          HilscherProfinetDevice device; UInt16 index = BitConverter.ToUInt16(count, j * sizeof(UInt32));
          device = (HilscherProfinetDevice)
            Bytes.ToStructure(AcyclicQuery(32, 37978, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((UInt32)1),
                                                                                   BitConverter.GetBytes(index) })), 0,
            typeof(HilscherProfinetDevice));

          UInt16 outOffset = 0, outLength = 0, inOffset = 0, inLength = 0;

          // Find returns a default struct when nothing matches, so DataLengthInput is then zero and
          // the input area stays at offset 0 and length 0.
          HilscherProfinetSubmodule submodule = submodules.Find(delegate(HilscherProfinetSubmodule m)
          {
            return m.DeviceHandle == device.DeviceHandle && (m.Properties & (UInt16)HilscherProfinetSubmoduleProperty.HasInput) > 0;
          });

          if (submodule.DataLengthInput > 0)
          {
            inLength = submodule.DataLengthInput;
            ushort offset = submodule.FrameOffsetInput;
            // The absolute image offset is the submodule frame offset plus the 16-bit value at byte
            // 40 of the IOCR reply, e.g. 6 + 64 gives 70; the ushort sum wraps past 65535.
            offset += BitConverter.ToUInt16(AcyclicQuery(32, 37984, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((UInt32)1),
                                                                                                 BitConverter.GetBytes(submodule.InputIocrHandle) })), 40);
            inOffset = offset;
          }

          submodule = submodules.Find(delegate(HilscherProfinetSubmodule m)
          {
            return m.DeviceHandle == device.DeviceHandle && (m.Properties & (UInt16)HilscherProfinetSubmoduleProperty.HasOutput) > 0;
          });

          if (submodule.DataLengthOutput > 0)
          {
            outLength = submodule.DataLengthOutput;
            ushort offset = submodule.FrameOffsetOutput;
            offset += BitConverter.ToUInt16(AcyclicQuery(32, 37984, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((UInt32)1),
                                                                                                 BitConverter.GetBytes(submodule.OutputIocrHandle) })), 40);
            outOffset = offset;
          }

          // The handle comes from the slot 0, subslot 1 submodule and is later used for parameter
          // reads and writes; without a match it is zero.
          ushort handle = submodules.Find(delegate(HilscherProfinetSubmodule m)
          {
            return m.DeviceHandle == device.DeviceHandle && m.Slot == 0 && m.Subslot == 1;
          }).SubmoduleHandle;

          slaves.Add(new HilscherProfinetSlave(device.NameOfStation, device.VendorId, outLength, outOffset, inLength, inOffset, index, handle));
        }

        // start command sequence...
        Int32 state;
        // Order matters: host state on, configuration unlocked, channel reset, the configuration
        // packet sent, then the lock set again before waiting for the bus.
        Cifx32dll.Assert(Cifx32dll.xChannelHostState(chandle, 1, out state, 100));
        Cifx32dll.Assert(Cifx32dll.xChannelConfigLock(chandle, 0, out state, 100));
        Cifx32dll.Assert(Cifx32dll.xChannelReset(chandle, 1, 100));

        AcyclicQuery(32, 37906, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((UInt32)1),
                                                             BitConverter.GetBytes((UInt32)4),
                                                             BitConverter.GetBytes((UInt32)1),
                                                             BitConverter.GetBytes((UInt32)4294967294),
                                                           }));

        Cifx32dll.Assert(Cifx32dll.xChannelConfigLock(chandle, 1, out state, 100));

        // await the bus reachable....
        var xstate = Cifx32dll.xChannelBusState(chandle, 1, out state, 6000);
        // A missing communication flag after the 6000 ms wait is tolerated so the port still opens
        // while the bus is not yet running; any other error throws.
        if (xstate != Cifx32dllReturnCode.DevNoComFlag)
        {
          Cifx32dll.Assert(xstate);
        }

        // the Profinet slave protocol layer monitors remote devices...
        AcyclicQuery(32, 12048);

        return slaves.ToArray();
      }
      catch
      {
        if (chandle != IntPtr.Zero)
        {
          Cifx32dll.xChannelClose(chandle);
          chandle = IntPtr.Zero;
        }
        Cifx32dll.xDriverClose(dhandle);
        dhandle = IntPtr.Zero;
        throw;
      }
    }

    /// <summary>
    /// Closes the opened Profinet port.
    /// </summary>
    protected override void ClosePort()
    {
      // online status of remote slave nodes...
      AcyclicQuery(32, 12050);

      // stop command sequence...
      Int32 count;
      // Bus is switched off before the host state and the channel is closed last, the reverse of
      // the opening sequence.
      Cifx32dll.Assert(Cifx32dll.xChannelBusState(chandle, 0, out count, 100));
      Cifx32dll.Assert(Cifx32dll.xChannelHostState(chandle, 0, out count, 100));
      Cifx32dll.Assert(Cifx32dll.xChannelClose(chandle));

      // close driver handle
      Cifx32dll.Assert(Cifx32dll.xDriverClose(dhandle));
    }

    /// <summary>
    /// Invokes a Profinet output transmission.
    /// </summary>
    protected override void SendData(CyclicPortSlave slave, Byte[] data)
    {
      // write user application data to the card's shared memory buffer...
      Cifx32dll.Assert(Cifx32dll.xChannelIOWrite(chandle, 0,
                       slave.OutputOffset, Math.Min(data.Length, slave.OutputLength), data, 100));
      // The byte directly after the slave's output area is written with 128 on every send;
      // ReceiveData writes 0 to the same byte when the slave drops out.
      Cifx32dll.Assert(Cifx32dll.xChannelIOWrite(chandle, 0,
                       slave.OutputOffset + slave.OutputLength, 1, new Byte[] { 128 }, 100));
    }

    /// <summary>
    /// Invokes a Profinet input sampling.
    /// </summary>
    protected override void ReceiveData(CyclicPortSlave slave, out Byte[] data, out CyclicPortDiagnostics diagnostics)
    {
      data = null; diagnostics = null;

      // check the remote submodule connection state...
      Byte[] count = AcyclicQuery(32, 12040, BitConverter.GetBytes((UInt32)2));
      // The slave counts as online only if its handle appears in the reply to this query;
      // otherwise the code below treats it as offline.
      for (int j = 1; j < count.Length / sizeof(UInt32); ++j)
      {
        if (BitConverter.ToUInt16(count, j * sizeof(UInt32)) == (slave as HilscherProfinetSlave).SlaveHandle)
        {
          // parse diagnostics, if any...
          while ((slave as HilscherProfinetSlave).Diagnostics.Count > 0)
          {
            Cifx32dllPacket diag = (slave as HilscherProfinetSlave).Diagnostics.Dequeue();
            // The first 20 bytes of a diagnostic packet's data are skipped; only the remainder is
            // parsed, and only the last packet in the queue sets the result.
            if (diag.DataLength > 20)
            {
              diagnostics = new ProfinetPortDiagnostics(Bytes.Extract(diag.Data, 20, diag.DataLength - 20));
            }

            // Acknowledgement reuses the received packet with command plus one and data trimmed to
            // 8 bytes, and those 8 bytes are then echoed in a follow-up query.
            diag.Command += 1;                                                                          // ack diag(s)...
            diag.DataLength = 8;
            Cifx32dll.Assert(Cifx32dll.xChannelPutPacket(chandle, ref diag, 100));
            AcyclicQuery(new Cifx32dllPacket(32, 0, ++counter, 37932,
                         Bytes.Combine(new Byte[][] { Bytes.Extract(diag.Data, diag.DataLength), BitConverter.GetBytes((UInt32)0) })));
          }

          // query process data input image from shared memory buffer
          Cifx32dll.Assert(Cifx32dll.xChannelIORead(chandle, 0,
                           slave.InputOffset, slave.InputLength, (slave as HilscherProfinetSlave).Buffer, 100));

          // the hilscher manual suggest a repeated access seems to be a good idea
          Thread.Sleep(0);
          Cifx32dll.Assert(Cifx32dll.xChannelIORead(chandle, 0,
                           slave.InputOffset, slave.InputLength, (slave as HilscherProfinetSlave).Buffer, 100));

          // copy the cyclic buffer into the output field on change, but avoid to thrash memory
          if (slave.Input == null)
          {
            // The first read allocates Input; later reads copy into the same array only on change,
            // so data stays null when nothing changed.
            slave.Input = Bytes.Extract((slave as HilscherProfinetSlave).Buffer, slave.InputLength); data = slave.Input;
          }
          else if (!Bytes.Identical(slave.Input, (slave as HilscherProfinetSlave).Buffer))
          {
            Buffer.BlockCopy((slave as HilscherProfinetSlave).Buffer, 0, slave.Input, 0, (Int32)slave.InputLength); data = slave.Input;
          }
          return;
        }
      }

      // set offline status...
      if (slave.Input != null)
      {
        // The offline marker is written once, on the transition from having input to not having
        // it, and its return code is ignored.
        Cifx32dll.xChannelIOWrite(chandle, 0,
          slave.OutputOffset + slave.OutputLength, 1, new Byte[] { 0 }, 100);
      }
      slave.Input = null;
    }

    /// <summary>
    /// Issues a remote instance write operation.
    /// </summary>
    protected override void WriteData(CyclicPortSlave slave, UInt16 index, Byte[] data)
    {
      UInt32 status = BitConverter.ToUInt32(AcyclicQuery(32, 37924, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((slave as HilscherProfinetSlave).SubmoduleHandle),
                                                                                                 BitConverter.GetBytes((UInt16)index),
                                                                                                 BitConverter.GetBytes((UInt32)data.Length),
                                                                                                 data
                                                                                               })), 4);
      // The 32-bit status sits at byte 4 of the write reply; zero means success.
      if (status > 0)                                 // observe response.State for remote status messages...
      {
        if (status == 0xcf81fd02)
        {
          throw new ErrorInfo(HilscherProfinetErrorCode.TargetNotAvailable.GetString());
        }

        // A status whose bits 16 to 23 equal 0x80 carries a known error code in bits 8 to 15, e.g.
        // 0x00805200 gives code 0x52 if that value is defined.
        if (((status >> 16) & 0xff) == 0x80 &&
            Enum.IsDefined(typeof(DpbaseErrorDpv1), (DpbaseErrorDpv1)((status >> 8) & 0xff)))
        {
          throw new ErrorInfo(((DpbaseErrorDpv1)((status >> 8) & 0xff)).GetString());
        }

        throw new ErrorInfo(HilscherProfinetErrorCode.WriteDataError.GetString(status, slave.Name));
      }
    }

    /// <summary>
    /// Issues a remote instance read operation.
    /// </summary>
    protected override Byte[] ReadData(CyclicPortSlave slave, UInt16 index, Byte length)
    {
      Byte[] response = AcyclicQuery(32, 37922, Bytes.Combine(new Byte[][] { BitConverter.GetBytes((slave as HilscherProfinetSlave).SubmoduleHandle),
                                                                             BitConverter.GetBytes((UInt16)index),
                                                                             BitConverter.GetBytes((UInt32)length)
                                                                           }));
      UInt32 status = BitConverter.ToUInt32(response, 8);              // ...analogous to remote write status
      if (status > 0)
      {
        if (status == 0xcf81fd02)
        {
          throw new ErrorInfo(HilscherProfinetErrorCode.TargetNotAvailable.GetString());
        }

        if (((status >> 16) & 0xff) == 0x80 &&
            Enum.IsDefined(typeof(DpbaseErrorDpv1), (DpbaseErrorDpv1)((status >> 8) & 0xff)))
        {
          throw new ErrorInfo(((DpbaseErrorDpv1)((status >> 8) & 0xff)).GetString());
        }

        throw new ErrorInfo(HilscherProfinetErrorCode.ReadDataError.GetString(status, slave.Name));
      }

      // Read replies give the data length at byte 4 and the payload from byte 16.
      return Bytes.Extract(response, sizeof(UInt32) * 4, BitConverter.ToInt32(response, sizeof(UInt32)));
    }

    /// <summary>
    /// Issues a cifX acyclic packet [arguments] identified by its RCX_PACKET_HEADER structure [format of the major 6 fields],
    /// which is supposed to be free of data=null, syncronously waits (refer to cifX-Treiber_d.pdf under 'Packet Transport' thereby)
    /// for a responsive packet such that the ID fields [RCX_PACKET_HEADER.ulId] of request and response equal (where RCX_PACKET_HEADER.ulCmd 
    /// of the response shall be the request value plus one) and returns any tailing data [RCX_PACKET_HEADER.ulLen].
    /// The profinet stack indirectly enqueues diagnostics, if any, for each (process inbetween) reception that is at first not identified 
    /// to match the request, hence, during this method's invocation (assuming you need to acknowledge.)
    /// </summary>
    private Byte[] AcyclicQuery(Cifx32dllPacket request)
    {
      // begin handshake
      Cifx32dll.Assert(Cifx32dll.xChannelPutPacket(chandle, ref request, 100));

      // Polling is bounded to 500 ms per request; the get call itself is non-blocking with a zero
      // timeout.
      DateTime cycle = DateTime.Now, timeout = cycle.AddMilliseconds(500);
      while (timeout > DateTime.Now)                                                 // poll not endlessly...
      {
        Cifx32dllPacket response;
        Cifx32dllReturnCode code = Cifx32dll.xChannelGetPacket(chandle, Marshal.SizeOf(typeof(Cifx32dllPacket)), out response, 0);
        if (code != Cifx32dllReturnCode.DevGetNoPacket)
        {
          Cifx32dll.Assert(code);
          if (response.State != 0) throw new ErrorInfo(HilscherProfinetErrorCode.AcyclicalErrorStatus.GetString(response.State, response.Command));

          // Only a reply matching source, destination, id and command plus one completes the
          // query; other packets are consumed here and are lost unless they are diagnostics.
          if (response.Destination == request.Destination && response.Source == request.Source &&
              response.Id == request.Id && response.Command == request.Command + 1)
          {
            return Bytes.Extract(response.Data, response.DataLength);
          }
          // Diagnostic packets are routed by the 16-bit handle at byte 2 of their data to the
          // matching slave queue and acknowledged later in ReceiveData.
          if (response.Command == 0x942a)                                           // enqueue any diagnostics...
          {
            HilscherProfinetSlave device = Array.Find(Slaves as HilscherProfinetSlave[], delegate(HilscherProfinetSlave i)
            { return i.SubmoduleHandle == BitConverter.ToUInt16(response.Data, sizeof(UInt16)); });
            if (device != null)
            {
              device.Diagnostics.Enqueue(response);
            }
          }
        }

        Thread.Sleep(0);
      }
      throw new ErrorInfo(HilscherProfinetErrorCode.AcyclicQueryTimeout.GetString());
    }

    /// <summary>
    /// Issues a general packet [suppose non zero DataLength]
    /// </summary>
    private Byte[] AcyclicQuery(Int32 destination, Int32 command, Byte[] data)
    {
      // Each request takes a fresh id from the running counter so its reply can be told apart from
      // unrelated packets.
      return AcyclicQuery(new Cifx32dllPacket(destination, 0xff, ++counter, command, data));
    }

    /// <summary>
    /// Issues a general packet without data
    /// </summary>
    private Byte[] AcyclicQuery(Int32 destination, Int32 command)
    {
      Byte[] data = new Byte[0];
      return AcyclicQuery(destination, command, data);
    }

    /// <summary>
    /// Returns ids of cards available.
    /// </summary>
    public static new Byte[] Find()
    {
      HilscherProfinetScan seek = new HilscherProfinetScan();

      seek.Launch();
      // Waits at most 3000 ms; if the scan has not finished, the initial empty result is returned.
      seek.Terminate(3000);
      return seek.Result;
    }
  }
}
