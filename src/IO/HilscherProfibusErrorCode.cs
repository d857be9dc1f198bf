namespace Selvinex.IO
{
    /// <summary>
    /// Error number in a Hilscher board message reply (header byte 5); 0 is no error. The numbers are the card firmware's own.
    /// </summary>
    internal enum HilscherProfibusErrorCode : byte
    {
    }
}
