/*
 * Per-slave counters and access reference kept by the port between calls.
 */
using System;

namespace Selvinex.IO
{
  internal partial class SiemensProfibusSlave
  {
    private short diagCounter; private UInt32 accessReference; private UInt16 acyclicCounter;
  }
}
