using System;

namespace Selvinex.IO
{
    /// <summary>
    /// Property flags of a configured Profinet submodule.
    /// </summary>
    [Flags]
    internal enum HilscherProfinetSubmoduleProperty : ushort
    {
        HasInput = 0x0001,
        HasOutput = 0x0002
    }
}
