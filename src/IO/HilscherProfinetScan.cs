/*
 * Lists the indexes of installed cifX boards whose channel 0 runs firmware named with PROFINETIO
 * at major version 3 or later. ExecuteTask runs the scan on the task thread and stores the array
 * in Result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
  /// <summary>
  /// Scans for Hilscher cifX-based netX enabled cards.
  /// </summary>
  class HilscherProfinetScan : TaskThread
  {
    /// <summary>
    /// Starts empty, so a reader gets a non-null array before the scan finishes or when it finds
    /// nothing.
    /// </summary>
    public Byte[] Result = new Byte[0];

    public HilscherProfinetScan()
    {
    }

    protected override void ExecuteTask()
    {
      Result = GetAvailable();
    }

    /// <summary>
    /// Enumerates seekable Hilscher based devices currently connected.
    /// </summary>
    public static Byte[] GetAvailable()
    {
      List<Byte> devices = new List<Byte>();

      IntPtr dhandle;
      // If the driver fails to open, the empty list is returned and no close is attempted.
      if (Cifx32dll.xDriverOpen(out dhandle) == Cifx32dllReturnCode.DevNoError)
      {
        Cifx32dllDriverInfo driver;
        if (Cifx32dll.xDriverGetInformation(dhandle, Marshal.SizeOf(typeof(Cifx32dllDriverInfo)),
            out driver) == Cifx32dllReturnCode.DevNoError)
        {
          // query each installed cifX against Profinet issued...
          for (int i = 0; i < driver.BoardCount; ++i)
          {
            Cifx32dllChannelInfo channel;
						// Only channel 0 of each board is checked; a board whose enumeration fails
						// is skipped.
						if (Cifx32dll.xDriverEnumChannels(dhandle, i, 0, Marshal.SizeOf(typeof(Cifx32dllChannelInfo)),
                out channel) == Cifx32dllReturnCode.DevNoError)
            {
              // Version 3 is the same minimum that OpenCyclicPort enforces.
              if (channel.FirmwareName.Contains("PROFINETIO")
                     && channel.FirmwareMajorVersion >= 3) devices.Add((Byte)i);
            }
					}
        }
        // Runs whether or not the driver information query succeeded.
        Cifx32dll.xDriverClose(dhandle);
      }
      return devices.ToArray();
    }
  }
}
