/*
 * Describes one configured Profibus slave by address, Unique value, output length and input
 * length; ToString joins them with Unique as four hex digits.
 */
namespace Selvinex.IO {
  internal class ProfibusSlave {

    public byte Address { get; private set; }
    public ushort Unique { get; private set; }
    public byte OutputLength { get; private set; }
    public byte InputLength { get; private set; }

    public override string ToString() {
      return Common.Strings.WordSequence(
        this.Address,
        this.Unique.ToString("X4"),
        this.OutputLength,
        this.InputLength);
    }
  }
}
