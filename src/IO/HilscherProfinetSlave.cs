using Selvinex.Common;
using Selvinex.Wrapping;
using System;
using System.Collections.Generic;

namespace Selvinex.IO
{
  /// <summary>
  /// Represents a Hilscher Profinet connected (external) device.
  /// </summary>
  partial class HilscherProfinetSlave: CyclicPortSlave
  {
    private UInt16 sh;
    /// <summary>
    /// Submodule handle used to address parameter reads and writes.
    /// </summary>
    private UInt16 xh;

    public HilscherProfinetSlave(string name, UInt16 vendor, UInt16 outputLength, UInt16 outputOffset, UInt16 inputLength, UInt16 inputOffset, UInt16 slaveHandle, UInt16 submoduleHandle)
      : base(name, vendor, outputLength, outputOffset, inputLength, inputOffset)
    {
      SlaveHandle = slaveHandle;
      SubmoduleHandle = submoduleHandle;
      Buffer = new Byte[inputLength];
      Diagnostics = new Queue<Cifx32dllPacket>();
    }

    /// <summary>
    /// Gets the slave handle. 
    /// </summary>
    public UInt16 SlaveHandle
    {
      get { return sh; }
      private set { sh = value; }
    }

    /// <summary>
    /// Gets the submodule handle.
    /// </summary>
    public UInt16 SubmoduleHandle
    {
      get { return xh; }
      private set { xh = value; }
    }

    /// <summary>
    /// Raw input image filled by each IO read and compared with Input to detect changes.
    /// </summary>
    private Byte[] buffer;

    /// <summary>
    /// Input buffer.
    /// </summary>
    public Byte[] Buffer
    {
      get { return buffer; }
      private set { buffer = value; }
    }

    /// <summary>
    /// Diagnostic packets are queued here while other queries run and are drained and acknowledged
    /// on the next receive for this slave.
    /// </summary>
    private Queue<Cifx32dllPacket> diag;

    /// <summary>
    /// Diag buffer (per HOST_APPLICATION exec).
    /// </summary>
    public Queue<Cifx32dllPacket> Diagnostics
    {
      get { return diag; }
      private set { diag = value; }
    }
  }
}
