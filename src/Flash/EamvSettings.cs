using Selvinex.Common;
using Selvinex.SMP;

using System;

namespace Selvinex.Flash
{
  #region EamvSettings

  /// <summary>
  /// Firmware settings for EAMV type.
  /// </summary>
  internal class EamvSettings : FirmwareSettings
  {
    public const string STRUCTURE_TYPE = "EAMV";

    #region Constructor

    /// <summary>
    /// Creates the settings view over the block at offset within data.
    /// </summary>
    public EamvSettings(byte[] data, int offset) : base(data, offset)
    {
    }

    #endregion Constructor

    #region StructureType

    /// <summary>
    /// Gets the type identifier of the parameter structure.
    /// </summary>
    public override string StructureType
    {
      get { return STRUCTURE_TYPE; }
    }

    #endregion StructureType

    #region ModuleName

    /// <summary>
    /// Gets/sets the module name.
    /// </summary>
    public override string ModuleName
    {
      // The name spans 0x1A through 0x21 and ends where OrderNumber starts at 0x22. Both offsets
      // are the same as in DdfiSettings.
      get { return Strings.FromNullTerminated(this.data, offset + 0x1A, 8); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x1A, 8); }
    }

    #endregion ModuleName

    #region OrderNumber

    /// <summary>
    /// Gets/sets the order number.
    /// </summary>
    public override uint OrderNumber
    {
      get { return BitConverter.ToUInt32(this.data, offset + 0x22); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x22, sizeof(uint)); }
    }

    #endregion OrderNumber

    #region PasswordFlash

    /// <summary>
    /// Gets/sets the flash password.
    /// </summary>
    public override string PasswordFlash
    {
      get { return Strings.FromNullTerminated(this.data, offset + 0x62, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x62, 14); }
    }

    #endregion PasswordFlash

    #region ModuleId

    /// <summary>
    /// Gets/sets the CAN node identifier.
    /// </summary>
    public byte ModuleId
    {
      // ModuleId and GroupNumber are single bytes at 0x06 and 0x07, the first bytes CopyFrom
      // transfers. Copying from another module therefore also copies its CAN node identifier and
      // group.
      get { return this.data[offset + 0x06]; }
      set { this.data[offset + 0x06] = value; }
    }

    #endregion ModuleId

    #region GroupNumber

    /// <summary>
    /// Gets/sets the CAN network group.
    /// </summary>
    public byte GroupNumber
    {
      get { return this.data[offset + 0x07]; }
      set { this.data[offset + 0x07] = value; }
    }

    #endregion GroupNumber

    #region BaudRateSerial

    /// <summary>
    /// Gets/sets the serial baud rate.
    /// </summary>
    public ushort BaudRateSerial
    {
      // The serial baud rate spans 0x08 through 0x09 and the CAN baud rate spans 0x0A through
      // 0x0B. CommunicationMode follows immediately at 0x0C.
      get { return BitConverter.ToUInt16(this.data, offset + 0x08); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x08, sizeof(ushort)); }
    }

    #endregion BaudRateSerial

    #region BaudRateCan

    /// <summary>
    /// Gets/sets the CAN baud rate.
    /// </summary>
    public ushort BaudRateCan
    {
      get { return BitConverter.ToUInt16(this.data, offset + 0x0a); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x0a, sizeof(ushort)); }
    }

    #endregion BaudRateCan

    #region CommunicationMode

    /// <summary>
    /// Gets/sets the communication settings.
    /// </summary>
    public SmpCommModeType CommunicationMode
    {
      // Stored as a 16-bit value at 0x0C and cast directly to the enum. A stored number with no
      // matching SmpCommModeType member is still returned without an error.
      get { return (SmpCommModeType)BitConverter.ToUInt16(this.data, offset + 0x0c); }
      set { Buffer.BlockCopy(BitConverter.GetBytes((ushort)value), 0, this.data, offset + 0x0c, sizeof(ushort)); }
    }

    #endregion CommunicationMode

    #region PasswordDiagnostics

    /// <summary>
    /// Gets/sets the password to access SDO parameters.
    /// </summary>
    public string PasswordDiagnostics
    {
      // The password fields are 14 bytes each, placed at 0x32, 0x42, 0x62, 0x72 and 0x86. Each
      // starts 16 bytes after the previous one except root, so 0x86 + 14 = 0x94, which still lies
      // inside the range CopyFrom copies.
      get { return Strings.FromNullTerminated(this.data, offset + 0x32, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x32, 14); }
    }

    #endregion PasswordDiagnostics

    #region PasswordProfi

    /// <summary>
    /// Gets/sets the password to access motion parameters.
    /// </summary>
    public string PasswordProfi
    {
      get { return Strings.FromNullTerminated(this.data, offset + 0x42, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x42, 14); }
    }

    #endregion PasswordProfi

    #region PasswordAdvanced

    /// <summary>
    /// Gets/sets the password to access advanced parameters.
    /// </summary>
    public string PasswordAdvanced
    {
      get { return Strings.FromNullTerminated(this.data, offset + 0x72, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x72, 14); }
    }

    #endregion PasswordAdvanced

    #region PasswordRoot

    /// <summary>
    /// Gets/sets the password to access root parameters.
    /// </summary>
    public string PasswordRoot
    {
      get { return Strings.FromNullTerminated(this.data, offset + 0x86, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x86, 14); }
    }

    #endregion PasswordRoot

    #region CopyFrom

    /// <summary>
    /// Copy all settings from given instance of EamvSettings.
    /// </summary>
    /// <param name="settings">Comparison reference settings.</param>
    public override void CopyFrom(FirmwareSettings settings)
    {
      // Copies bytes 0x06 through 0x95, which covers every EAMV field shown here, from ModuleId at
      // 0x06 up to PasswordRoot ending at 0x93. Bytes 0x00 through 0x05 of this module stay
      // unchanged. A source that is not an EamvSettings gives null from the as cast and throws
      // NullReferenceException.
      Buffer.BlockCopy((settings as EamvSettings).data, (settings as EamvSettings).offset + 0x06, this.data, offset + 0x06, 0x90);
    }

    #endregion CopyFrom
  }

  #endregion EamvSettings
}
