using System;
using System.Runtime.InteropServices;

namespace Selvinex.IO
{
  /// <summary>
  /// One configured IO device as the controller's device configuration reply (command 37978)
  /// reports it, read from the start of the reply data.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
  internal struct HilscherProfinetDevice
  {
    public UInt16 DeviceHandle;
    public UInt16 VendorId;
    public UInt16 DeviceId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 240)]
    public String NameOfStation;
  }
}
