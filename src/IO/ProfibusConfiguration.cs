/*
 * Holds a set of Profibus slaves together with a rate value.
 */
namespace Selvinex.IO {
  internal class ProfibusConfiguration {

    public ProfibusSlave[] Slaves { get; private set; }
    public uint Rate { get; private set; }
  }
}
