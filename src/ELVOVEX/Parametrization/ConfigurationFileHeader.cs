using System;

namespace Selvinex.ELVOVEX.Parametrization
{
  /// <summary>
  /// Represents the header of a configuration file.
  /// </summary>
  internal struct ConfigurationFileHeader
  {
    /// <summary>
    /// Gets/Sets the type of the configuration file.
    /// </summary>
    public ConfigurationFileType Type;

    /// <summary>
    /// Gets/Sets the firmware version number the file is related to.
    /// </summary>
    public ElvovexSwType Release;

    /// <summary>
    /// Gets/Sets the format version number of the file.
    /// </summary>
    public ushort Format;

    /// <summary>
    /// Gets/Sets the family software version number the file is related to.
    /// </summary>
    public ushort Software;

    /// <summary>
    /// Gets/Sets the hardware version number the file is related to.
    /// </summary>
    public ushort Hardware;

    /// <summary>
    /// Gets/Sets the checksum to ensure the file data is undamaged.
    /// </summary>
    public uint Checksum;

    /// <summary>
    /// Intializes an instance of ConfigurationFileHeader.
    /// </summary>
    /// <param name="type">Configurationfile type the header is representing.</param>
    /// <param name="release">The firmware version number the header is releated to.</param>
    /// <param name="format">The format version number of the header.</param>
    /// <param name="software">The family software version number the header is releated to.</param>
    /// <param name="hardware">The control hardware version number the header is releated to.</param>
    /// <param name="checksum">The checksum to ensure the file data is undamaged.</param>
    public ConfigurationFileHeader(ConfigurationFileType type, ElvovexSwType release, ushort format, ushort software, ushort hardware, uint checksum)
    {
      // As a struct, this header is copied whenever it is assigned or passed. A default instance
      // has every field set to zero, including Checksum.
      Type = type;
      Release = release;
      Format = format;
      Software = software;
      // Format describes the layout of the file itself. Release, Software and Hardware describe
      // the target that the file belongs to, so a reader has to check these separately.
      Hardware = hardware;
      // The checksum is only stored here. This struct neither computes nor checks it.
      Checksum = checksum;
    }
  }
}
