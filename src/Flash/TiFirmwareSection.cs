namespace Selvinex.Flash
{
  /// <summary>
  /// The ti firmware section.
  /// </summary>
  internal class TiFirmwareSection
  {
    /// <summary>
    /// Gets the name of the section
    /// </summary>
    public string Name
    {
      // Section name, from the section header or the string table for object files, or the sector
      // letter for raw images.
      get { return this._name; }

      private set { this._name = value; }
    }

    /// <summary>
    /// Gets the hardware address of the section
    /// </summary>
    public int Address
    {
      // Address on the target in 16-bit words, not bytes.
      get { return this._address; }

      private set { this._address = value; }
    }

    /// <summary>
    /// Gets the offset of the firmware data in the binary
    /// </summary>
    public int Offset
    {
      // Byte offset of the section within the image data.
      get { return this._offset; }

      private set { this._offset = value; }
    }

    /// <summary>
    /// Gets the secion size
    /// </summary>
    public int Length
    {
      // Section size in bytes, twice its size in words.
      get { return this._length; }

      private set { this._length = value; }
    }

    /// <summary>
    /// The _name.
    /// </summary>
    private string _name;

    /// <summary>
    /// The _address.
    /// </summary>
    private int _address;

    /// <summary>
    /// The _offset.
    /// </summary>
    private int _offset;

    /// <summary>
    /// The _length.
    /// </summary>
    private int _length;
  }
}
