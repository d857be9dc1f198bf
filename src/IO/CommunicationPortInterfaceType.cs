namespace Selvinex.IO
{
    /// <summary>
    /// Kind of interface behind a communication port; the member name is the first word of a port name.
    /// </summary>
    public enum CommunicationPortInterfaceType
    {
        Serial,
        CAN,
        Profibus,
        Profinet,
        USB,
        TCP
    }
}
