/*
 * Runs SMP serial framing over one USB port. Requests are framed by SmpProtocol and sent whole.
 * Replies build up in a 500-byte buffer across calls and are decoded once it holds a complete
 * frame with a valid checksum. Reset flushes the port and empties the buffer, and open and close
 * follow the port's Active state.
 */
using System;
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
        /// <summary>
        /// Count of received bytes held at the front of buffer, from 0 to buffer.Length.
        /// </summary>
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
            // Dropping held bytes keeps a stale partial frame from joining new data.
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
            // Asks for at most the free space, e.g. 20 bytes when 480 are held.
            if ((Port as SingleUsbPort).Receive(buffer.Length - charge, out data))
            {
                Buffer.BlockCopy(data, 0, buffer, charge, data.Length);
                charge += data.Length;
            }
            int offset; ProtocolMessage message;
            if (SmpProtocol.DeserializeMessage(buffer, 0, charge, out offset, out message))
            {
                // A request frame gives null here but is still consumed below.
                response = message as ResponseMessage;
                // Skips the junk and the frame: a start of 3 with 2 data bytes gives offset 11, so
                // with charge 15 the last 4 bytes move to the front.
                offset += message.Data.Length + 6; Buffer.BlockCopy(buffer, offset, buffer, 0, charge -= offset);
            }
            else if (charge == buffer.Length) charge = 0;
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
