using Selvinex.Common;

using System;

namespace Selvinex.Flash
{
  #region DdfiSettings

  /// <summary>
  /// Firmware settings for DDF-I type.
  /// </summary>
  internal class DdfiSettings : FirmwareSettings
  {
    public const string STRUCTURE_TYPE = "DDF-I";

    #region Constructor

    /// <summary>
    /// Creates the settings view over the block at offset within data.
    /// </summary>
    public DdfiSettings(byte[] data, int offset) : base(data, offset)
    {
    }

    #endregion Constructor

    /// <summary>
    /// Gets the type identifier of the parameter structure.
    /// </summary>
    #region StructureType

    public override string StructureType
    {
      get { return STRUCTURE_TYPE; }
    }

    #endregion StructureType

    /// <summary>
    /// Gets/sets the module name.
    /// </summary>
    #region ModuleName

    public override string ModuleName
    {
      // This 8-byte field spans 0x1A through 0x21 and ends exactly where OrderNumber begins at
      // 0x22. Widening it would overlap the order number.
      get { return Strings.FromNullTerminated(this.data, offset + 0x1a, 8); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x1a, 8); }
    }

    #endregion ModuleName

    #region OrderNumber

    /// <summary>
    /// Gets/sets the order number.
    /// </summary>
    public override uint OrderNumber
    {
      // BitConverter uses the host byte order, which is little-endian on Windows x86/x64. The
      // stored layout is read in that order.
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
      // This 14-byte field spans 0x62 through 0x6F. The layout matches EamvSettings, which lets
      // both kinds share the FirmwareSettings overrides.
      get { return Strings.FromNullTerminated(this.data, offset + 0x62, 14); }
      set { Strings.ToNullTerminated(value, this.data, offset + 0x62, 14); }
    }

    #endregion PasswordFlash

    #region WriteAccessCount

    /// <summary>
    /// Gets/sets the write access counter.
    /// </summary>
    public ushort WriteAccessCount
    {
      // Sits at the very start of the block, below 0x06, so CopyFrom never overwrites it. Each
      // module keeps its own counter.
      get { return BitConverter.ToUInt16(this.data, offset); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset, sizeof(ushort)); }
    }

    #endregion WriteAccessCount

    #region BaudRateSerial

    /// <summary>
    /// Gets/sets the serial baud rate.
    /// </summary>
    public ushort BaudRateSerial
    {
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

    #region MaxTemperature

    /// <summary>
    /// Gets/sets the overheat threshold of main board temperature sensor 1.
    /// </summary>
    public float MaxTemperature
    {
      // The two float thresholds are contiguous: Max spans 0x0E through 0x11 and Min spans 0x12
      // through 0x15.
      get { return BitConverter.ToSingle(this.data, offset + 0x0e); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x0e, sizeof(float)); }
    }

    #endregion MaxTemperature

    #region MinTemperature

    /// <summary>
    /// Gets/sets the overcool threshold of main board temperature sensor 1.
    /// </summary>
    public float MinTemperature
    {
      get { return BitConverter.ToSingle(this.data, offset + 0x12); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x12, sizeof(float)); }
    }

    #endregion MinTemperature

    /// <summary>
    /// Gets/sets the life sign time.
    /// </summary>
    #region LifeSignTime

    public uint LifeSignTime
    {
      // LifeSignTime spans 0x26 through 0x29 and is followed directly by the 2-byte LifeSignId at
      // 0x2A. This closes the gap after OrderNumber (0x22 through 0x25).
      get { return BitConverter.ToUInt32(this.data, offset + 0x26); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x26, sizeof(uint)); }
    }

    #endregion LifeSignTime

    #region LifeSignId

    /// <summary>
    /// Gets/sets the life sign CAN identifier.
    /// </summary>
    public ushort LifeSignId
    {
      get { return BitConverter.ToUInt16(this.data, offset + 0x2A); }
      set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.data, offset + 0x2A, sizeof(ushort)); }
    }

    #endregion LifeSignId

    /// <summary>
    /// Copy all settings from given instance of DdfiSettings.
    /// </summary>
    /// <param name="settings">Comparison reference settings.</param>
    #region CopyFrom

    public override void CopyFrom(FirmwareSettings settings)
    {
      // Copies 0x90 bytes starting at offset + 0x06, so bytes 0x06 through 0x95 of the block. The
      // first six bytes are left as they are, which keeps this module's WriteAccessCount at offset
      // 0. If settings is not a DdfiSettings, the as cast yields null and the access throws
      // NullReferenceException.
      Buffer.BlockCopy((settings as DdfiSettings).data, (settings as DdfiSettings).offset + 0x06, this.data, offset + 0x06, 0x90);
    }

    #endregion CopyFrom
  }

  #endregion DdfiSettings
}
