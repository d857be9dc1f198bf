namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// The type of every configuration file saved at disk. This type is parsed from file's first byte.
    /// </summary>
    internal enum ConfigurationFileType : byte
    {
        /// <summary>
        /// The values 0 to 3 come from the file's first byte, so the declaration order must stay
        /// fixed.
        /// </summary>
        Flash,
        GetConfig,
        SetConfig,
        Program
    }
}
