using Selvinex.IO;

namespace Selvinex.SMP
{
    /// <summary>
    /// Protocol socket on a TCP connection; the byte stream carries the serial framing.
    /// </summary>
    internal class TcpSocket : FlowSocket
    {
        public TcpSocket(TcpPort port)
            : base(port)
        {
        }

        protected override void QueryCommand(RequestMessage request, out ResponseMessage response)
        {
            QueryOnce(request, out response);
        }
        protected override byte[] SearchMembers(SmpCmdCode command)
        {
            return SearchAll(command);
        }
    }
}
