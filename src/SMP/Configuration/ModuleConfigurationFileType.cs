namespace Selvinex.SMP.Configuration
{
    /// <summary>
    ///     The type of every parametrization file saved at disk. This type is parsed from file dataset's first byte.
    /// </summary>
    internal enum ModuleConfigurationFileType : byte
    {
        /// <summary>
        /// The values 0 to 3 follow declaration order and are matched against the file's first
        /// byte, so reordering the members breaks the reading of existing files.
        /// </summary>
        Flash,
        GetConfig,
        SetConfig,
        Program
    }
}
