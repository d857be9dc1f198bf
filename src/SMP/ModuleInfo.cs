/*
 * Decodes the module identification reply to GET_CONFIG into named fields, each read from a fixed
 * offset in the payload. TryCreate decides from the command and length whether a reply is built as
 * this type.
 */
using Selvinex.Common;
using System;


namespace Selvinex.SMP
{
  partial class ModuleInfo : ResponseMessage
  {
    public ModuleInfo(byte address, SmpCmdCode command, byte[] data, int offset, int length)
      : base(address, command, data, offset, length)
    {
    }

    public string TypeName
    {
      get
      {
        return Strings.FromNullTerminated(Data, 0, 8);
      }
    }
    public uint OrderNumber
    {
      get
      {
        return BitConverter.ToUInt32(Data, 8);
      }
    }
    public ushort ProtocolVersion
    {
      get
      {
        return BitConverter.ToUInt16(Data, 14);
      }
    }
    public ushort HardwareVersion
    {
      get
      {
        return BitConverter.ToUInt16(Data, 16);
      }
    }
    /// <summary>
    /// Firmware version sits at offset 12, before the protocol version at 14, not after the
    /// hardware version.
    /// </summary>
    public ushort FirmwareVersion
    {
      get
      {
        return BitConverter.ToUInt16(Data, 12);
      }
    }
    public string FirmwareTimestamp
    {
      get
      {
        // The timestamp fills the bytes from offset 18 up to the last four. For a 44-byte payload
        // it covers offsets 18 to 39, and the identifier takes offsets 40 to 43.
        return Strings.FromNullTerminated(Data, 18, Data.Length - 22);
      }
    }
    public string FirmwareIdentifier
    {
      get
      {
        return Strings.FromNullTerminated(Data, Data.Length - 4, 4);
      }
    }


    public override string ToString()
    {
      return Strings.WordSequence(
        GetType().Name,
        Address,
        TypeName,
        OrderNumber,
        ProtocolVersion,
        HardwareVersion,
        FirmwareVersion,
        FirmwareTimestamp,
        FirmwareIdentifier
      );
    }


    /// <summary>
    /// Accepts only GET_CONFIG replies of 42 to 44 bytes. Otherwise response stays null and false
    /// is returned.
    /// </summary>
    public static bool TryCreate(byte address, SmpCmdCode command, byte[] data, int offset, int length, out ResponseMessage response)
    {
      response = null;
      if (command == SmpCmdCode.GET_CONFIG)
      {
        if (length >= 46 - 4)
        {
          if (length <= 46 - 2)
          {
            response = new ModuleInfo(address, command, data, offset, length);
          }
        }
      }
      return response != null;
    }
  }
}
