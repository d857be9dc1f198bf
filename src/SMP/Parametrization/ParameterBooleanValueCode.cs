namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    ///     The possible boolean values.
    /// </summary>
    internal enum ParameterBooleanValueCode
    {
        /// <summary>
        /// No has the value 0 and is the default, and Yes has the value 1.
        /// </summary>
        No,
        Yes
    }
}
