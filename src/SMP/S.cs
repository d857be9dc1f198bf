namespace g
{
    /// <summary>
    /// Access to the strings the code keeps hidden (S.A.cd(int)). The hidden strings are not
    /// decoded here: cd hands its number on unchanged, as text.
    /// </summary>
    internal static class S
    {
        internal static class A
        {
            internal static string cd(int code)
            {
                return code.ToString();
            }
        }
    }
}
