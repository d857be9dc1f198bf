/*
 * Sixteen flags, one per bit of a Profibus DP slave diagnosis: ProfibusPortDiagnostics takes the
 * low byte from station status 1 and the high byte from station status 2.
 */
using System;

namespace Selvinex.IO
{
    [Flags]
    internal enum ProfibusPortSlaveState : ushort
    {
        None = 0,
        NonExistent = 0x1 << 0,
        NotReady = 0x1 << 1,
        ConfigFault = 0x1 << 2,
        ExtDiag = 0x1 << 3,
        NotSupported = 0x1 << 4,
        WrongResponse = 0x1 << 5,
        ParamFault = 0x1 << 6,
        MasterLock = 0x1 << 7,
        ParamRequired = 0x1 << 8,
        StatisticDiag = 0x1 << 9,
        Reserved1 = 0x1 << 10,
        Watchdog = 0x1 << 11,
        FreezeMode = 0x1 << 12,
        SyncMode = 0x1 << 13,
        Reserved2 = 0x1 << 14,
        Deactivated = 0x1 << 15
    }
}
