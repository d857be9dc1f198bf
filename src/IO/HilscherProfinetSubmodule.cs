using System;
using System.Runtime.InteropServices;

namespace Selvinex.IO
{
  /// <summary>
  /// One configured submodule as the controller's submodule configuration reply (command 37986)
  /// reports it, read from the start of the reply data.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  internal struct HilscherProfinetSubmodule
  {
    public UInt16 DeviceHandle;
    public UInt16 SubmoduleHandle;
    public UInt16 Slot;
    public UInt16 Subslot;
    public UInt16 Properties;
    public UInt16 DataLengthInput;
    public UInt16 DataLengthOutput;
    public UInt16 FrameOffsetInput;
    public UInt16 FrameOffsetOutput;
    public UInt16 InputIocrHandle;
    public UInt16 OutputIocrHandle;
  }
}
