namespace Selvinex.IO
{
    /// <summary>
    /// Error number in a Hilscher board message reply (header byte 5); 0 is no error. The numbers are the card firmware's own, so the text of a number comes from the localization table.
    /// </summary>
    internal enum HilscherProfibusErrorCode : byte
    {
        None = 0
    }
}
