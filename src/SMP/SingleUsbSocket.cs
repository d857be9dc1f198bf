using System;
using System.Collections.Generic;
using Selvinex.IO;

namespace Selvinex.SMP
{
    /// <summary>
    /// Protocol socket on one USB device; the messages travel in the serial framing of
    /// SmpProtocol.
    /// </summary>
    internal class SingleUsbSocket : ProtocolSocket
    {
        /// <summary>
        /// Received bytes not yet decoded; a full buffer without a message is dropped.
        /// </summary>
        private byte[] buffer = new byte[500];
        private int charge;

        public SingleUsbSocket(SingleUsbPort port)
            : base(port)
        {
        }
        protected SingleUsbSocket(CommunicationPort port)
            : base(port)
        {
        }

        protected override void InitializeSocket()
        {
            if (!Port.Active) Port.Open();
        }
        protected override void DeinitializeSocket()
        {
            if (Port.Active) Port.Close();
        }
        protected override void ResetSocket()
        {
            Port.Flush();
            charge = 0;
        }
        protected override void SendRequest(RequestMessage request)
        {
            (Port as SingleUsbPort).Send(SmpProtocol.SerializeMessage(request));
        }
        protected override void ReceiveResponse(out ResponseMessage response)
        {
            byte[] data;
            response = null;
            if ((Port as SingleUsbPort).Receive(buffer.Length - charge, out data))
            {
                Buffer.BlockCopy(data, 0, buffer, charge, data.Length);
                charge += data.Length;
            }
            int offset; ProtocolMessage message;
            if (SmpProtocol.DeserializeMessage(buffer, 0, charge, out offset, out message))
            {
                response = message as ResponseMessage;
                offset += message.Data.Length + 6; Buffer.BlockCopy(buffer, offset, buffer, 0, charge -= offset);
            }
            else if (charge == buffer.Length) charge = 0;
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
