namespace FirmwareManager
{
    /// <summary>
    /// Helper for the hidden designer strings of ComboEdit. It decodes nothing: the argument is
    /// handed on unchanged.
    /// </summary>
    internal static class GS
    {
        public static string A(string s)
        {
            return s;
        }
    }
}
