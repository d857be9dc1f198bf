using Selvinex.GUI;

namespace Selvinex.IO
{
    /// <summary>
    ///     Describes a generic error that occured while communicating with the serial port.
    /// </summary>
    internal enum ProfibusPortErrorCode
    {
        /// <summary>
        /// With implicit numbering, SendFailed has the value 0 and ReceiveFailed has the value 1.
        /// </summary>
        SendFailed,
        ReceiveFailed
    }
}
