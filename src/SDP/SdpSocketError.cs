using System.Net.Sockets;
using Selvinex.Common;

namespace Selvinex.SDP
{
    /// <summary>
    /// Error details that also carry the socket on which the error occurred; the socket can only be
    /// set from inside this class.
    /// </summary>
    class SdpSocketError : ErrorInfo
    {
        /// <summary>
        /// Сокет, с которым возникла ошибка.
        /// </summary>
        public SdpSocket Socket { get; private set; }
    }
}
