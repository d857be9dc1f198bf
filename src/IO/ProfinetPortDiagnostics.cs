namespace Selvinex.IO
{
    /// <summary>
    /// A Profinet alarm or diagnosis record of a slave.
    /// </summary>
    internal class ProfinetPortDiagnostics : CyclicPortDiagnostics
    {
        public ProfinetPortDiagnostics(byte[] data)
            : base(data)
        {
        }
    }
}
