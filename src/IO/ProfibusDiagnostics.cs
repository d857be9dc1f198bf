/*
 * Holds one Profibus slave's diagnostic record: state flags, a master byte, a 16-bit Unique value
 * and the raw data bytes. It can format the record as text and compare two records field by field.
 */
using System;

using Selvinex.Common;

namespace Selvinex.IO {

  internal class ProfibusDiagnostics {

    public const byte MIN_LENGTH = 6;

    public SlaveState State { get; private set; }
    public byte Master { get; private set; }
    public ushort Unique { get; private set; }
    public byte[] Data { get; private set; }

    /// <summary>
    /// Unique becomes four hex digits and Data becomes dash-separated hex pairs.
    /// </summary>
    public override string ToString() {
      return Strings.WordSequence(
        this.State,
        this.Master,
        this.Unique.ToString("X4"),
        BitConverter.ToString(this.Data));
    }

    /// <summary>
    /// Equal only when every field and every data byte match; a null argument throws.
    /// </summary>
    public bool Identical(ProfibusDiagnostics diagnostics) {
      return this.State == diagnostics.State &&
        this.Master == diagnostics.Master &&
        this.Unique == diagnostics.Unique &&
        Bytes.Identical(this.Data, diagnostics.Data);
    }

    /// <summary>
    /// Each bit marks one slave condition, and several can be set at once.
    /// </summary>
    [Flags]
    public enum SlaveState : ushort {
      None = 0,
      NonExistent = 1 << 0,
      NotReady = 1 << 1,
      ConfigFault = 1 << 2,
      ExtDiag = 1 << 3,
      NotSupported = 1 << 4,
      WrongResponse = 1 << 5,
      ParamFault = 1 << 6,
      MasterLock = 1 << 7,
      ParamRequired = 1 << 8,
      StatisticDiag = 1 << 9,
      Reserved1 = 1 << 10,
      Watchdog = 1 << 11,
      FreezeMode = 1 << 12,
      SyncMode = 1 << 13,
      Reserved2 = 1 << 14,
      Deactivated = 1 << 15,
    }
  }
}
