namespace Selvinex.SMP.Parametrization
{
    #region RobustConfigurationParameterGroup

    /// <summary>
    /// The RobustConfigurationParameterGroup enumeration describes the available parameter name groups.
    /// </summary>
    internal enum RobustConfigurationParameterGroup
    {
        /// <summary>
        /// The parameters of generic data (like interpolation time or interupt time).
        /// </summary>
        Cyclic,
        /// <summary>
        /// The parameters specific for the motor operation.
        /// </summary>
        Motor,
        /// <summary>
        /// The parameters specific for the voltage operations.
        /// </summary>
        Voltage,
        /// <summary>
        /// The parameters specific for the gear operations.
        /// </summary>
        Gear,
        /// <summary>
        /// The parameters specific for the break operation.
        /// </summary>
        Brake,
        /// <summary>
        /// The parameters specific for the referencing operation.
        /// </summary>
        Referencing,
        /// <summary>
        /// The parameters specific for the controller operation.
        /// </summary>
        Controller,
        /// <summary>
        /// The parameters specific for the posistioning operation.
        /// </summary>
        Positioning,
        /// <summary>
        /// The parameters specific for the device operation.
        /// </summary>
        Device,
        /// <summary>
        /// The parameters specific for the communication operation.
        /// </summary>
        Communication,
        /// <summary>
        /// The parameters of a common data.
        /// </summary>
        Common,
        /// <summary>
        /// The parameters of the module information (hardware & firmware data).
        /// </summary>
        Info,
        /// <summary>
        /// The parameters of the module's special settings.
        /// </summary>
        Special
    }

    #endregion
}
