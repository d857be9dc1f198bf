namespace Selvinex.SMP.Configuration
{
    /// <summary>
    ///     The ModuleConfigurationFileHeader structure is the header part of a configuration file.
    /// </summary>
    internal struct ModuleConfigurationFileHeader
    {
        /// <summary>
        ///     Gets or sets the <see cref="ModuleConfigurationFileType" /> of the configuration file.
        /// </summary>
        public ModuleConfigurationFileType FileType;

        /// <summary>
        ///     Gets or sets the <see cref="SmpSwType" /> of the parametrized module.
        /// </summary>
        public SmpSwType FirmwareType;

        /// <summary>
        ///     Gets or sets the configuration file's format version.
        /// </summary>
        public ushort FormatVersion;

        /// <summary>
        ///     Gets or sets the last parametrized module's software version.
        /// </summary>
        public ushort SoftwareVersion;

        /// <summary>
        ///     Gets or sets the last parametrized module's hardware version.
        /// </summary>
        public ushort HardwareVersion;

        /// <summary>
        ///     Gets or sets the configuration file's dataset checksum.
        /// </summary>
        public uint Checksum;
    }
}
