namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// Interface for Parametrization Entries having an union whose member can be any integral data type
    /// </summary>
    internal interface INumericValue
    {
        /// <summary>
        /// Returns the current numeric value as decimal
        /// </summary>
        decimal Number { get; set; }
    }
}
