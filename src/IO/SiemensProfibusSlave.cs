/*
 * Extends the base Profibus slave with a diagnostic counter, an access reference and an acyclic
 * message counter. Input and output lengths go to the base constructor in output-first order.
 */
using Selvinex.Common;

namespace Selvinex.IO
{
  internal partial class SiemensProfibusSlave : ProfibusPortSlave
  {
    /// <summary>
    /// Input and output areas start at offset 0 of the slave's own buffers.
    /// </summary>
    public SiemensProfibusSlave(byte address, ushort ident, byte input, byte output, short diagCounter, uint accessReference)
      : base(address, ident, output, 0, input, 0)
    {
      this.diagCounter = diagCounter;
      this.accessReference = accessReference;
    }

    public short DiagCounter
    {
      get { return this.diagCounter; }
      set { this.diagCounter = value; }
    }


    public uint AccessReference
    {
      get { return this.accessReference; }
      set { this.accessReference = value; }
    }


    /// <summary>
    /// Raised before each acyclic read or write and used as the message id; wraps from 65535 to 0.
    /// </summary>
    public ushort AcyclicCounter
    {
      get { return this.acyclicCounter; }
      set { this.acyclicCounter = value; }
    }
  }
}
