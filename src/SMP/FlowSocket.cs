/*
 * Collects bytes from a stream port in a fixed buffer and extracts protocol frames from it.
 * Response frames become responses; everything else is reported through OnDataTrash. The buffer
 * and its fill count persist between ReceiveResponse calls, so a frame split across several reads
 * is completed later, and ResetSocket empties the buffer. Subscribed listeners get these trash
 * events as well as the base socket events.
 */
using Selvinex.Common;
using Selvinex.IO;
using System;

namespace Selvinex.SMP
{
    internal abstract partial class FlowSocket : ProtocolSocket
    {
        protected FlowSocket(FlowPort port)
            : base(port)
        {
            buffer = new byte[500];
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
            (Port as FlowPort).Send(SmpProtocol.SerializeMessage(request));
        }
        protected override void ReceiveResponse(out ResponseMessage response)
        {
            byte[] data;
            response = null;
            // Reads no more than the free space left in the buffer and appends it after the bytes
            // already held. Each arrival restarts the one-second expiry.
            if ((Port as FlowPort).Receive(buffer.Length - charge, out data))
            {
                System.Buffer.BlockCopy(data, 0, buffer, charge, data.Length);
                charge += data.Length; expiration = DateTime.Now.AddSeconds(1);
            }
            int offset; ProtocolMessage message;
            // When no complete frame is found, the whole buffer is trashed once it is full, or
            // once held bytes have waited more than a second without new data.
            if (SmpProtocol.DeserializeMessage(buffer, 0, charge, out offset, out message))
            {
                if (offset > 0) OnDataTrash(new DataTrashEvent(this, Bytes.Extract(buffer, offset)));
                if (message is ResponseMessage) response = message as ResponseMessage;
                else OnDataTrash(new DataTrashEvent(this, Bytes.Extract(buffer, offset, message.Data.Length + 6)));
                // Consumes the skipped bytes plus the frame, whose size is the payload plus 6, and
                // shifts what remains to the front. With charge 20, offset 2 and an 8-byte
                // payload, 16 bytes are consumed and 4 move to index 0.
                offset += message.Data.Length + 6; System.Buffer.BlockCopy(buffer, offset, buffer, 0, charge -= offset);
            }
            else if (charge == buffer.Length || charge > 0 && expiration < DateTime.Now) { OnDataTrash(new DataTrashEvent(this, Bytes.Extract(buffer, charge))); charge = 0; }
        }

        public event Action<DataTrashEvent> OnDataTrash = delegate { };
        public override void Subscribe(IListener listener)
        {
            base.Subscribe(listener); OnDataTrash += listener.OnEvent;
        }
        public override void Unsubscribe(IListener listener)
        {
            base.Unsubscribe(listener); OnDataTrash -= listener.OnEvent;
        }

        public partial class DataTrashEvent : TimeEvent
        {
            public DataTrashEvent(object sender, byte[] data) : base(sender)
            {
                Data = data;
            }
            public byte[] Data
            {
                get;
                private set;
            }       
            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), BitConverter.ToString(Data));
            }
        }
        /// <summary>
        /// Data limit: 500 bytes
        /// </summary>
        protected byte[] buffer;
        protected int charge;
        private DateTime expiration;                     
    }
}
