namespace Selvinex.SMP.Configuration
{
    /// <summary>
    /// The ModuleParameterValidity enumeration describes the valid states of configuration
    /// parameters in context with configuration files.
    /// </summary>
    internal enum ModuleParameterValidity
    {
        /// <summary>
        /// The parameter value contains valid data.
        /// </summary>
        Ok,
        /// <summary>
        /// The parameter value contains no data because it was not found in the current configuration file.
        /// </summary>
        NoData,
        /// <summary>
        /// The parameter value does not match its datagram definition's length.
        /// </summary>
        WrongLength,
        /// <summary>
        /// The parameter text is parsed as an illegal string parameter value.
        /// </summary>
        InvalidValue,
        /// <summary>
        /// The parameter value exceeds the internal hardware's maximum or falls below the minimum value.
        /// </summary>
        OutOfRange,
    }
}
