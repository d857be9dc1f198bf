namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// Access to the strings the code keeps hidden (EncodedStrings.Get). The hidden strings are not
    /// decoded here: Get hands its number on unchanged, as text.
    /// </summary>
    internal static class EncodedStrings
    {
        internal static string Get(int code)
        {
            return code.ToString();
        }
    }
}
