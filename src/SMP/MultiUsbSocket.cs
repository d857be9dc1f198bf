using System;
using Selvinex.IO;

namespace Selvinex.SMP
{
    /// <summary>
    /// Protocol socket on every USB device of a family: a request goes to each device, and a
    /// reply is taken from whichever device sends one.
    /// </summary>
    internal class MultiUsbSocket : SingleUsbSocket
    {
        /// <summary>
        /// One socket per device port, made when the socket is initialized.
        /// </summary>
        private SingleUsbSocket[] sockets = new SingleUsbSocket[0];

        public MultiUsbSocket(MultiUsbPort port)
            : base((CommunicationPort)port)
        {
        }

        protected override void InitializeSocket()
        {
            if (!Port.Active) Port.Open();
            sockets = Array.ConvertAll((Port as MultiUsbPort).Ports, i => new SingleUsbSocket(i));
        }
        protected override void DeinitializeSocket()
        {
            sockets = new SingleUsbSocket[0];
            if (Port.Active) Port.Close();
        }
        protected override void ResetSocket()
        {
            foreach (SingleUsbSocket socket in sockets)
                socket.Reset();
        }
        protected override void SendRequest(RequestMessage request)
        {
            foreach (SingleUsbSocket socket in sockets)
                socket.Send(request);
        }
        protected override void ReceiveResponse(out ResponseMessage response)
        {
            response = null;
            foreach (SingleUsbSocket socket in sockets)
                if (socket.Receive(out response))
                    return;
        }
    }
}
