namespace Selvinex.IO
{
    /// <summary>
    /// Maker of a port's interface; the member name is the second word of a port name.
    /// </summary>
    public enum CommunicationPortInterfaceVendor
    {
        Generic,
        SELVINEX,
        ESD,
        Vector,
        PEAK,
        IXXAT,
        Softing,
        Hilscher,
        Siemens
    }
}
