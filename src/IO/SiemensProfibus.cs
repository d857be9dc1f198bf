/*
 * Drives a Profibus master card through one of two native APIs, chosen when the port opens. If the
 * DP_start_cp probe on the card's device path throws, the port uses Dplib calls that share one
 * exchange buffer; otherwise it uses Dpbase calls with a handle and a pointer into a mapped data
 * area. Every later override reads the legacy flag, buffer, handle and pointer that OpenCyclicPort
 * sets, so those calls depend on the port having been opened. In the Dpbase path, per-slave tables
 * are found at fixed offsets, 16 bytes per address for configuration words and 256 bytes per
 * address for data and diagnostic areas. Acyclic reads and writes work only in the Dpbase path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Selvinex.Common;
using Selvinex.Wrapping;


namespace Selvinex.IO
{
  internal partial class SiemensProfibus : ProfibusPort
  {
    #region Constants



    public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.Siemens;



    /// <summary>
    /// Used both in the port name passed to the base class and as the card word that TryParse
    /// accepts, e.g. Card2.
    /// </summary>
    private const string CARD_PREFIX = "Card";


    /// <summary>
    /// Byte offsets into the area returned by DP_get_pointer; each use reaches a slave's entry by
    /// adding 16 or 256 times the slave address.
    /// </summary>
    private const int OFFSET_IN_BUFFER_INDEX = 32768;
    private const int OFFSET_OUT_BUFFER_SELECT = 65536;
    private const int OFFSET_IN_DIAG_BUFFER_INDEX = 98304;
    private const int OFFSET_IN_FLAGS = 163840;
    private const int OFFSET_IN = 294912;
    private const int OFFSET_OUT = 327680;
    private const int OFFSET_IN_DIAG = 360448;
    private const int OFFSET_IN_DIAG_LENGTH = 360694;
    private const int OFFSET_IN_DIAG_COUNTER = 360696;
    private const int OFFSET_CFG_FLAGS = 425986;
    private const int OFFSET_CFG_IO_INPUT = 425988;
    private const int OFFSET_CFG_IO_OUTPUT = 425990;
    private const int OFFSET_CFG_I_SLV_FAULT = 425992;
    private const int OFFSET_MASTER_AUTOMAT_STATE = 428032;
    private const int OFFSET_CARD_PARAM_BAUDRATE = 428081;

    /// <summary>
    /// Values of a slave's input flag byte: ReceiveData copies inputs only when it reads
    /// IN_FLAG_YES, and each copy writes IN_FLAG_NO back.
    /// </summary>
    private const byte IN_FLAG_YES = 0xFF;
    private const byte IN_FLAG_NO = 0;

    /// <summary>
    /// Compared with the master state word: ReceiveData accepts any value of at least CLEAR, while
    /// SendData requires exactly OPERATE.
    /// </summary>
    private const ushort MASTER_AUTOMAT_STATE_CLEAR = 2;
    private const ushort MASTER_AUTOMAT_STATE_OPERATE = 4;

    /// <summary>
    /// Time limits in milliseconds for an acyclic confirmation, for each step of a mode change in
    /// SetMode, and for the card scan in Find.
    /// </summary>
    private const int RESPONSE_TTL = 100;
    private const int MODE_TTL = 2000;
    private const int SCAN_TTL = 3000;



    #endregion


    #region Public

    public byte Card
    {
      get { return this.card; }
      private set { this.card = value; }
    }

    /// <summary>
    /// The base port name is the prefix plus the number, so card 1 is named Card1.
    /// </summary>
    public SiemensProfibus(byte card)
      : base(INTERFACE_VENDOR, CARD_PREFIX + card)
    {
      this.Card = card;
    }


    /// <summary>
    /// Accepts exactly three words: the Profibus type name, the Siemens vendor name and the prefix
    /// followed by a byte. For example, the words Profibus, Siemens and Card1 give card 1, while
    /// Card256 or CardX fails byte.TryParse and leaves result null.
    /// </summary>
    public static bool TryParse(string s, out SiemensProfibus result)
    {
      result = null;

      string[] words = Strings.GetWords(s);

      if (words.Length == 3)
      {
        // type
        if (words[0] == CommunicationPortInterfaceType.Profibus.ToString() &&
          // vendor
          words[1] == CommunicationPortInterfaceVendor.Siemens.ToString() &&
          // card
          words[2].StartsWith(CARD_PREFIX) &&
          byte.TryParse(words[2].Substring(CARD_PREFIX.Length), out byte card))
        {
          result = new SiemensProfibus(card);
        }
      }

      return result != null;
    }


    #endregion


    #region Private

    /// <summary>
    /// Opens the card, builds one slave record per configured address and reads each slave's
    /// current inputs into its Input. The API chosen here is kept in legacy for every later call.
    /// </summary>
    protected override CyclicPortSlave[] OpenCyclicPort()
    {
      // Device path of the form \\.\Card1 for card 1, passed to both DP_start_cp and DP_open.
      string path = string.Format(@"\\.\Card{0}", this.Card);
      DpbaseErrorInfo err;

      // detect dpbase availability
      try
      {
        // An exception from the start call or from its check marks the card as legacy; this is the
        // only test that picks the path.
        Dpbase.DP_start_cp(path, null, out err);
        Dpbase.Assert(err);

        this.legacy = false;
      }
      catch
      {
        this.legacy = true;
      }

      // list of available slaves
      List<SiemensProfibusSlave> slaves = new List<SiemensProfibusSlave>();

      if (this.legacy)
      {
        // open port
        this.buffer = new DplibExchangeBuffer();
        // The card number in the buffer selects the device for each later Dplib call that reuses
        // this buffer.
        this.buffer.Reference = this.Card;
        this.buffer.Rights = DplibAccessRights.SystemNotCentral | DplibAccessRights.RoleNotCentral;
        Dplib.Assert(Dplib.dpn_init(ref this.buffer));

        // read configuration
        this.buffer.Length = 126;
        // Reads one status byte per bus address; the array is cut to the returned Length, which
        // bounds the address loop below.
        Dplib.Assert(Dplib.dpn_read_cfg(ref this.buffer));
        byte[] cfg = Bytes.Extract(this.buffer.Data, this.buffer.Length);

        // parse configuration
        for (byte address = 0; address < cfg.Length; address++)
        {
          // slave exists?
          if (cfg[address] == 0)
          {
            // read configuration
            this.buffer.Address = address;
            // Each slave gets two parameter reads: the first, with state NotActive, supplies the
            // ident from bytes 4 and 5, and the second, with state Ready, supplies the
            // configuration bytes parsed below.
            this.buffer.Length = 0xFF;
            this.buffer.Slave = DplibSlaveState.NotActive;
            Dplib.Assert(Dplib.dpn_read_slv_par(ref this.buffer));
            // Big-endian ident, e.g. bytes 0x80 and 0x1D give 0x801D.
            UInt16 id = (UInt16)((this.buffer.Data[4] << 8) | (this.buffer.Data[5]));
            this.buffer.Length = 0xFF;
            this.buffer.Slave = DplibSlaveState.Ready;
            Dplib.Assert(Dplib.dpn_read_slv_par(ref this.buffer));

            // parse configuration
            byte input = 0; byte output = 0;

            // A configuration byte with 0x20 set gives an input length, and one with 0x10 set
            // gives an output length: the low nibble plus one, doubled when 0x40 is set. For
            // example, 0x63 has 0x40 and 0x20 set with nibble 3, so input = (3+1)*2 = 8. Lengths
            // are assigned rather than summed, so the last matching byte decides.
            for (byte index = 0; index < this.buffer.Length; index++)
            {
              if ((this.buffer.Data[index] & 0x20) != 0)
                input = (byte)(((this.buffer.Data[index] & 0x0F) + 1) * (((this.buffer.Data[index] & 0x40) != 0) ? 2 : 1));
              if ((this.buffer.Data[index] & 0x10) != 0)
                output = (byte)(((this.buffer.Data[index] & 0x0F) + 1) * (((this.buffer.Data[index] & 0x40) != 0) ? 2 : 1));
            }

            // store slave
            slaves.Add(new SiemensProfibusSlave(address, id, input, output, 0, 0));

            // mark slave as visited
            cfg[address] = 2;
          }
          else
          {
            // mark slave as non existent
            cfg[address] = 0;
          }
        }

        // reset map with checked slaves
        Dplib.Assert(Dplib.dpn_reset(ref this.buffer));
        // After the reset, the edited map (2 for each found slave, 0 for every other address) is
        // written back and dpn_init runs again with it, followed by a 100 ms pause before the
        // first input read.
        this.buffer.Length = (byte)cfg.Length;
        Buffer.BlockCopy(cfg, 0, this.buffer.Data, 0, this.buffer.Length);
        Dplib.Assert(Dplib.dpn_init(ref this.buffer));
        System.Threading.Thread.Sleep(100);

        // read inputs
        foreach (SiemensProfibusSlave slave in slaves)
        {
          // Only slaves with input data are read; a nonzero dpn_in_slv result leaves Input unset
          // instead of throwing.
          if (slave.InputLength > 0)
          {
            this.buffer.Address = slave.Address;
            this.buffer.Length = 0xFF;
            if (Dplib.dpn_in_slv(ref this.buffer) == 0)
              slave.Input = Bytes.Extract(this.buffer.Data, slave.InputLength);
          }
        }
      }
      else
      {
        // open port
        Dpbase.DP_open(path, out this.handle, out err);
        Dpbase.Assert(err); ;

        // query data area
        Dpbase.DP_get_pointer(this.handle, 1000, out this.pointer, out err);
        // The mapped data area is kept in pointer until ClosePort releases it.
        Dpbase.Assert(err);

        // read configuration
        byte[] cfg = new byte[0xFF];

        // parse configuration
        for (byte address = 0; address < 0x7F; address++)
        {
          // slave exists?
          if (Marshal.ReadInt16(this.pointer, OFFSET_CFG_FLAGS + 16 * address) != 0)
          {
            // has parameter?
            if (Dpbase.DP_read_slv_par(this.handle, address, 1, out ushort size, cfg, out err) == DpbaseStatus.Ok)
            { 
              // query reference
              Dpbase.DP_get_cref(this.handle, address, out uint reference, out err);
              // The connection reference from DP_get_cref is stored on the slave and sent with
              // each acyclic read or write. Addresses 0 to 126 become slaves only when their
              // configuration word is nonzero and the parameter read succeeds; the ident comes
              // from parameter bytes 4 and 5, as in the legacy path.
              Dpbase.Assert(err);

              // store slave
              slaves.Add(new SiemensProfibusSlave(address, (ushort)((cfg[4] << 8) | cfg[5]),
                (byte)Marshal.ReadInt16(this.pointer, OFFSET_CFG_IO_INPUT + 16 * address),
                (byte)Marshal.ReadInt16(this.pointer, OFFSET_CFG_IO_OUTPUT + 16 * address),
                Marshal.ReadInt16(this.pointer, OFFSET_IN_DIAG_LENGTH + 256 * address),
                reference));
            }
          }
        }

        // start
        this.SetMode(DpbaseDpMode.Operate);
        // Operate is reached through whatever intermediate modes SetMode needs, then 100 ms pass
        // before inputs are read.
        System.Threading.Thread.Sleep(100);

        // read inputs
        foreach (SiemensProfibusSlave slave in slaves)
        {
          if (slave.InputLength > 0)
          {
            // slave ready?
            if (Marshal.ReadInt16(this.pointer, OFFSET_CFG_I_SLV_FAULT + 16 * slave.Address) == 1)
            {
              // Same bracketed read as in ReceiveData: select the slave's input buffer by address,
              // copy InputLength bytes, mark the flag with IN_FLAG_NO, then release the selection
              // with -1. This runs only for slaves whose fault word reads 1.
              cfg = new byte[slave.InputLength];

              Marshal.WriteInt16(this.pointer, OFFSET_IN_BUFFER_INDEX, (short)slave.Address);
              Marshal.Copy(IntPtr.Add(this.pointer, OFFSET_IN + 256 * slave.Address), cfg, 0, cfg.Length);
              Marshal.WriteByte(this.pointer, OFFSET_IN_FLAGS + 256 * slave.Address, IN_FLAG_NO);
              Marshal.WriteInt16(this.pointer, OFFSET_IN_BUFFER_INDEX, -1);

              slave.Input = cfg;
            }
          }
        }
      }

      return slaves.ToArray();
    }    

    /// <summary>
    /// In the Dpbase path, the data-area pointer is released before the handle it came from is
    /// closed.
    /// </summary>
    protected override void ClosePort()
    {
      if (this.legacy)
      {
        Dplib.Assert(Dplib.dpn_reset(ref this.buffer));
      }
      else
      {
        DpbaseErrorInfo err;

        Dpbase.DP_release_pointer(this.handle, out err);
        Dpbase.Assert(err);

        Dpbase.DP_close(this.handle, out err);
        Dpbase.Assert(err);
      }
    }


    /// <summary>
    /// The legacy path writes first and then checks the master and slave states the write returned,
    /// so an error is raised after the data was handed over. The Dpbase path checks both states
    /// first and writes only if they pass.
    /// </summary>
    protected override void SendData(CyclicPortSlave slave, byte[] data)
    {
      if (this.legacy)
      {
        this.buffer.Address = (slave as SiemensProfibusSlave).Address;
        // Exactly OutputLength bytes, cast to byte, are copied from the start of data.
        this.buffer.Length = (byte)slave.OutputLength;
        System.Buffer.BlockCopy(data, 0, this.buffer.Data, 0, this.buffer.Length);

        Dplib.Assert(Dplib.dpn_out_slv(ref this.buffer));

        // check for port state
        if (this.buffer.Master != DplibMasterState.Operate)
          throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.MasterNotReady));

        // check for slave state
        if ((this.buffer.Slave != DplibSlaveState.Ready) &&
          (this.buffer.Slave != DplibSlaveState.ReadyDiag))
          throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.SlaveNotReady, (slave as SiemensProfibusSlave).Address));
      }
      else
      {
        // check for port state
        if (Marshal.ReadInt16(this.pointer, OFFSET_MASTER_AUTOMAT_STATE) != MASTER_AUTOMAT_STATE_OPERATE)
          throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.MasterNotReady));

        // check for slave state
        if (Marshal.ReadInt16(this.pointer, OFFSET_CFG_I_SLV_FAULT + 16 * (slave as SiemensProfibusSlave).Address) != 1)
          throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.SlaveNotReady, (slave as SiemensProfibusSlave).Address));

        // copy data
        Marshal.Copy(data, 0, IntPtr.Add(this.pointer, OFFSET_OUT + 256 * (slave as SiemensProfibusSlave).Address), data.Length);

        // update buffer flag
        Marshal.WriteInt16(this.pointer, OFFSET_OUT_BUFFER_SELECT, (short)(slave as SiemensProfibusSlave).Address);
      }
    }

    /// <summary>
    /// Both outputs stay null unless something changed: data is set only on the first read after
    /// Input was null or when the inputs differ, and diagnostics only when new diagnostic data was
    /// read. Whenever the master or the slave is not usable, Input is reset to null so the next
    /// good read reports data again.
    /// </summary>
    protected override void ReceiveData(CyclicPortSlave slave, out byte[] data, out CyclicPortDiagnostics diagnostics)
    {
      data = null;
      diagnostics = null;

      if (this.legacy)
      {
        this.buffer.Length = 0xFF;
        // dpn_read_sys_info returns one state byte per address, and the slave's byte becomes its
        // current state.
        Dplib.Assert(Dplib.dpn_read_sys_info(ref this.buffer));
        this.buffer.Slave = (DplibSlaveState)this.buffer.Data[(slave as SiemensProfibusSlave).Address];
        bool ok = ((this.buffer.Slave == DplibSlaveState.Ready) ||
          (this.buffer.Slave == DplibSlaveState.ReadyDiag));
        
        // In the legacy path, DiagCounter only counts diagnostic events.
        if ((this.buffer.Slave == DplibSlaveState.ReadyDiag) ||
          (this.buffer.Slave == DplibSlaveState.NotReadyDiag))
        {
          (slave as SiemensProfibusSlave).DiagCounter++;

          this.buffer.Address = (slave as SiemensProfibusSlave).Address;
          this.buffer.Length = 0xFF;
          Dplib.Assert(Dplib.dpn_slv_diag(ref this.buffer));

          // After dpn_slv_diag, a nonzero state other than NotActive yields parsed diagnostics. A
          // NonExistent or NotReady flag then zeroes the slave's outputs and skips this input
          // read.
          if ((byte)this.buffer.Slave != 0) // slave is not ok
          {
            if (this.buffer.Slave != DplibSlaveState.NotActive)
            {
              diagnostics = new ProfibusPortDiagnostics(this.buffer.Data, 0, this.buffer.Length);

              if ((((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NonExistent) == ProfibusPortSlaveState.NonExistent ||
                (((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NotReady) == ProfibusPortSlaveState.NotReady)
              {
                this.buffer.Length = (byte)slave.OutputLength;
                System.Array.Clear(this.buffer.Data, 0, this.buffer.Length);
                Dplib.dpn_out_slv(ref this.buffer);

                ok = false;
              }
            }
          }
        }

        if (ok)
        {
          this.buffer.Address = (slave as SiemensProfibusSlave).Address;
          this.buffer.Length = 0xFF;
          Dplib.Assert(Dplib.dpn_in_slv(ref this.buffer));

          // On the first read a new array becomes Input; later changes are copied into that same
          // array, so the returned data is the slave's Input array itself.
          if (slave.Input == null)
            data = slave.Input = Bytes.Extract(this.buffer.Data, slave.InputLength);
          else if (!Bytes.Identical(slave.Input, this.buffer.Data, slave.InputLength))
          {
            Buffer.BlockCopy(this.buffer.Data, 0, slave.Input, 0, slave.InputLength);
            data = slave.Input;
          }
        }
        else
          slave.Input = null;
      }
      else
      {
        // get data area
        if ((ushort)Marshal.ReadInt16(this.pointer, OFFSET_MASTER_AUTOMAT_STATE) >= MASTER_AUTOMAT_STATE_CLEAR)
        {
          // new diagnostics?
          short counter = Marshal.ReadInt16(this.pointer, OFFSET_IN_DIAG_COUNTER + 256 * (slave as SiemensProfibusSlave).Address);

          // A counter in the data area that differs from the stored one signals new diagnostics;
          // storing the new value means each change is reported once.
          if ((slave as SiemensProfibusSlave).DiagCounter != counter)
          {
            // Diagnostics are copied under the same select and -1 bracketing as inputs, with the
            // length taken from the slave's diagnostic length word.
            Marshal.WriteInt16(this.pointer, OFFSET_IN_DIAG_BUFFER_INDEX, (short)(slave as SiemensProfibusSlave).Address);

            (slave as SiemensProfibusSlave).DiagCounter = counter;
            byte[] cfg = new byte[Marshal.ReadInt16(this.pointer, OFFSET_IN_DIAG_LENGTH + 256 * (slave as SiemensProfibusSlave).Address)];
            Marshal.Copy(IntPtr.Add(this.pointer, OFFSET_IN_DIAG + 256 * (slave as SiemensProfibusSlave).Address), cfg, 0, cfg.Length);

            Marshal.WriteInt16(this.pointer, OFFSET_IN_DIAG_BUFFER_INDEX, -1);

            diagnostics = new ProfibusPortDiagnostics(cfg, 0, cfg.Length);

            // On NonExistent or NotReady, OutputLength zero bytes are written to the slave's
            // output area and that output is selected, as in the legacy path.
            if ((((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NonExistent) == ProfibusPortSlaveState.NonExistent ||
              (((ProfibusPortDiagnostics)diagnostics).State & ProfibusPortSlaveState.NotReady) == ProfibusPortSlaveState.NotReady)
            {
              Marshal.Copy(new byte[slave.OutputLength], 0, IntPtr.Add(this.pointer, OFFSET_OUT + 256 * (slave as SiemensProfibusSlave).Address), slave.OutputLength);
              Marshal.WriteInt16(this.pointer, OFFSET_OUT_BUFFER_SELECT, (short)(slave as SiemensProfibusSlave).Address);
            }
          }

          // empty flag?
          if (Marshal.ReadInt16(this.pointer, OFFSET_CFG_I_SLV_FAULT + 16 * (slave as SiemensProfibusSlave).Address) == 1)
          {
            // Inputs are copied only when the flag reads IN_FLAG_YES; writing IN_FLAG_NO means the
            // same data is not copied again until the flag reads IN_FLAG_YES once more.
            if (Marshal.ReadByte(this.pointer, OFFSET_IN_FLAGS + 256 * (slave as SiemensProfibusSlave).Address) == IN_FLAG_YES)
            {
              // copy data
              byte[] cfg = new byte[slave.InputLength];

              Marshal.WriteInt16(this.pointer, OFFSET_IN_BUFFER_INDEX, (short)(slave as SiemensProfibusSlave).Address);
              Marshal.Copy(IntPtr.Add(this.pointer, OFFSET_IN + 256 * (slave as SiemensProfibusSlave).Address), cfg, 0, cfg.Length);
              Marshal.WriteByte(this.pointer, OFFSET_IN_FLAGS + 256 * (slave as SiemensProfibusSlave).Address, IN_FLAG_NO);
              Marshal.WriteInt16(this.pointer, OFFSET_IN_BUFFER_INDEX, -1);

              // update input
              if ((slave.Input == null) || !Bytes.Identical(slave.Input, cfg))
                data = slave.Input = cfg;
            }
          }
          else
            slave.Input = null;
        }
        else
          slave.Input = null;
      }
    }

    /// <summary>
    /// Sends a data record write to the slave and waits for its confirmation; only the Dpbase path
    /// supports this.
    /// </summary>
    protected override void WriteData(CyclicPortSlave slave, ushort index, byte[] data)
    {
      ushort counter;

      if (this.legacy)
        throw new NotSupportedException();
      else
      {
        // write data
        (slave as SiemensProfibusSlave).AcyclicCounter = unchecked(++(slave as SiemensProfibusSlave).AcyclicCounter); // (Integer overflow)
        // The pre-incremented counter wraps from 65535 to 0 and becomes the message id that
        // confirmations are matched against below.
        counter = (slave as SiemensProfibusSlave).AcyclicCounter;

        // The 16-bit index is split into its high and low byte, e.g. 0x0102 gives 1 and 2.
        DpbaseAcyclicMessage msg = new DpbaseAcyclicMessage(counter,
          (slave as SiemensProfibusSlave).AccessReference,
          (byte)(index >> 8), (byte)index, data);

        Dpbase.DP_ds_write(this.handle, ref msg, out DpbaseErrorInfo err);
        Dpbase.Assert(err);

        // check response
        DateTime start = DateTime.Now;
        DateTime limit = start.AddMilliseconds(RESPONSE_TTL);

        // Polls for at most RESPONSE_TTL (100 ms), yielding with Sleep(0). Confirmations of
        // another type or id are skipped, and the timeout raises WriteDataTimeout with the slave's
        // address.
        while (DateTime.Now < limit)
        {
          Dpbase.DP_get_result(this.handle, 0, out DpbaseConfirmationType type, ref msg, out err);
          Dpbase.Assert(err);

          if ((type == DpbaseConfirmationType.DsWrite) && (msg.Id == (slave as SiemensProfibusSlave).AcyclicCounter))
            return;
          else
            System.Threading.Thread.Sleep(0);
        }

        throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.WriteDataTimeout, (slave as SiemensProfibusSlave).Address));
      }
    }

    /// <summary>
    /// Works like WriteData for data record reads, with the same counter, index split and 100 ms
    /// polling. It returns the first msg.Length bytes of a DsRead confirmation whose id matches.
    /// </summary>
    protected override byte[] ReadData(CyclicPortSlave slave, ushort index, byte length)
    {
      ushort counter;

      if (this.legacy)
        throw new NotSupportedException();
      else
      {
        // read data
        (slave as SiemensProfibusSlave).AcyclicCounter = unchecked(++(slave as SiemensProfibusSlave).AcyclicCounter); // (Integer overflow)
        counter = (slave as SiemensProfibusSlave).AcyclicCounter;

        DpbaseAcyclicMessage msg = new DpbaseAcyclicMessage(counter,
          (slave as SiemensProfibusSlave).AccessReference,
          (byte)(index >> 8), (byte)index, length);

        Dpbase.DP_ds_read(this.handle, ref msg, out DpbaseErrorInfo err);
        Dpbase.Assert(err);

        // check response
        DateTime start = DateTime.Now;
        DateTime limit = start.AddMilliseconds(RESPONSE_TTL);

        while (DateTime.Now < limit)
        {
          Dpbase.DP_get_result(this.handle, 0, out DpbaseConfirmationType type, ref msg, out err);
          Dpbase.Assert(err);

          if ((type == DpbaseConfirmationType.DsRead) && (msg.Id == (slave as SiemensProfibusSlave).AcyclicCounter))
            return Bytes.Extract(msg.Data, msg.Length);
          else
            System.Threading.Thread.Sleep(0);
        }

        throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.ReadDataTimeout, (slave as SiemensProfibusSlave).Address));
      }
    }


    /// <summary>
    /// Maps the card's baud-rate code to bits per second, e.g. code 2 gives 93750. The two paths
    /// use different code tables, and any unlisted code returns 0.
    /// </summary>
    public override uint GetBaudRate()
    {
      if (this.legacy)
      {
        // read parameter
        this.buffer.Length = 0xFF;
        Dplib.Assert(Dplib.dpn_read_bus_par(ref this.buffer));

        // The legacy code is byte 3 of the bus parameters; in this table 5 gives 375000, 6 gives
        // 750000, and 11 is not listed.
        switch (this.buffer.Data[3])
        {
          case 0:
            return 9600;

          case 1:
            return 19200;

          case 2:
            return 93750;

          case 3:
            return 187500;

          case 4:
            return 500000;

          case 5:
            return 375000;

          case 6:
            return 750000;

          case 7:
            return 1500000;

          case 8:
            return 3000000;

          case 9:
            return 6000000;

          case 10:
            return 12000000;

          case 12:
            return 45450;
        }
      }
      else
      {
        // read parameter
        switch (Marshal.ReadByte(this.pointer, OFFSET_CARD_PARAM_BAUDRATE))
        {
          // The Dpbase code is read from the mapped area; in this table 5 gives 750000 and 0xA
          // gives 31250.
          case 0:
            return 9600;

          case 1:
            return 19200;

          case 2:
            return 93750;

          case 3:
            return 187500;

          case 4:
            return 500000;

          case 5:
            return 750000;

          case 6:
            return 1500000;

          case 7:
            return 3000000;

          case 8:
            return 6000000;

          case 9:
            return 12000000;

          case 0xA:
            return 31250;

          case 0xB:
            return 45450;
        }
      }

      return 0;
    }


    /// <summary>
    /// Switches the master mode and waits until the mode word in the data area shows it. Offline to
    /// Clear, Clear to Offline and Operate to Offline go through Stop first; Offline or Stop to
    /// Operate, and Operate to Stop, go through Clear first. From Offline, Operate therefore runs
    /// Stop, then Clear, then Operate, each step waiting up to MODE_TTL (2000 ms) and throwing
    /// SetModeTimeout when it expires.
    /// </summary>
    private void SetMode(DpbaseDpMode mode)
    {
      // read current mode
      DpbaseDpMode cur = (DpbaseDpMode)(ushort)Marshal.ReadInt16(this.pointer, OFFSET_MASTER_AUTOMAT_STATE);

      // Autoclear counts as Clear, so a request for Clear while in Autoclear does nothing.
      if (cur == DpbaseDpMode.Autoclear)
        cur = DpbaseDpMode.Clear;

      if (cur != mode)
      {
        if (((cur == DpbaseDpMode.Offline) && (mode == DpbaseDpMode.Clear)) ||
          ((cur == DpbaseDpMode.Clear) && (mode == DpbaseDpMode.Offline)) ||
          ((cur == DpbaseDpMode.Operate) && (mode == DpbaseDpMode.Offline)))
        {
          this.SetMode(DpbaseDpMode.Stop);
        }
        else if (((cur == DpbaseDpMode.Offline) && (mode == DpbaseDpMode.Operate)) ||
          ((cur == DpbaseDpMode.Stop) && (mode == DpbaseDpMode.Operate)) ||
          ((cur == DpbaseDpMode.Operate) && (mode == DpbaseDpMode.Stop)))
        {
          this.SetMode(DpbaseDpMode.Clear);
        }

        // write new mode
        Dpbase.DP_set_mode(this.handle, mode, out DpbaseErrorInfo err);
        Dpbase.Assert(err);

        // check for change
        DateTime start = DateTime.Now;
        DateTime limit = start.AddMilliseconds(MODE_TTL);

        while (DateTime.Now < limit)
        {
          if ((DpbaseDpMode)(ushort)Marshal.ReadInt16(this.pointer, OFFSET_MASTER_AUTOMAT_STATE) == mode)
            return;
          else
            System.Threading.Thread.Sleep(1);
        }

        throw new ErrorInfo(Localizer.GetString(SiemensProfibusErrorCode.SetModeTimeout, mode));
      }
    }

    #endregion


    /// <summary>
    /// Runs the scan on its own task thread, passing SCAN_TTL (3000 ms) to Terminate, then returns
    /// the card numbers found. Result starts as an empty array, which is what comes back if the
    /// scan never assigned it.
    /// </summary>
    public static byte[] Find()
    {
      SiemensProfibusScan instance = new SiemensProfibusScan();

      instance.Launch();
      instance.Terminate(SCAN_TTL);

      return instance.Result;
    }
  }
}
