using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Sends once and waits max(Processing, 1000) ms for a reply the request accepts.
        /// </summary>
        protected override void QueryCommand(RequestMessage request, out ResponseMessage response)
        {
            Send(request);
            DateTime timeout = DateTime.Now.AddMilliseconds(Math.Max(request.Processing, 1000));
            while (timeout > DateTime.Now)
            {
                if (Receive(out response))
                    if (request.CanTrigger(response))
                        return;
                System.Threading.Thread.Sleep(1);
            }
            response = null;
        }

        /// <summary>
        /// Sends the command to every address and collects the addresses that answer within one
        /// second, in ascending order.
        /// </summary>
        protected override byte[] SearchMembers(SmpCmdCode command)
        {
            List<byte> members = new List<byte>();
            for (int address = 0; address <= byte.MaxValue; ++address)
                SendRequest(new RequestMessage((byte)address, command));
            DateTime timeout = DateTime.Now.AddSeconds(1.0);
            while (timeout > DateTime.Now)
            {
                ResponseMessage response;
                ReceiveResponse(out response);
                if (response == null)
                    System.Threading.Thread.Sleep(1);
                else if (!members.Contains(response.Address))
                    members.Add(response.Address);
            }
            members.Sort();
            return members.ToArray();
        }
    }
}
