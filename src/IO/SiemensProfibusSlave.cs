using Selvinex.Common;

namespace Selvinex.IO
{
  internal partial class SiemensProfibusSlave : ProfibusPortSlave
  {
    /// <summary>
    /// Last seen diagnostic counter; compared against the card to detect new diagnostics.
    /// </summary>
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
    /// Wrapping id of the latest acyclic request.
    /// </summary>
    public ushort AcyclicCounter
    {
      get { return this.acyclicCounter; }
      set { this.acyclicCounter = value; }
    }
  }
}
