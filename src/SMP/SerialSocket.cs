/*
 * Serial-port transport for SMP built on FlowSocket. QueryCommand sends a request up to five times
 * and polls incoming messages until one that the request's CanTrigger accepts arrives or an
 * overall deadline passes; each repeat raises OnRequestRepeat. SearchMembers probes all 256
 * addresses in random order in two passes, collecting the addresses whose replies parse as
 * responses. Subscribe and Unsubscribe attach a listener to the repeat event alongside the base
 * class events. Port is cast to SerialPort throughout.
 */
using System;
using System.Collections.Generic;
using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.SMP
{
    internal class SerialSocket : FlowSocket
    {
        public SerialSocket(SerialPort port) : base(port) { }

        protected override void QueryCommand(RequestMessage request, out ResponseMessage response)
        {
            DateTime trigger = DateTime.Now;
            // Overall deadline is at least 2000 ms, or the request's Processing time if longer,
            // e.g. 12000 ms for current calibration.
            DateTime timeout = trigger.AddMilliseconds(Math.Max(request.Processing, 2000));

            // Stops after five sends or once the overall deadline has passed, whichever comes
            // first.
            for (int counter = 0; counter < 5 && timeout > DateTime.Now; ++counter)
            {
                Send(request);
                // Only repeats raise the event, so Counter runs from 1 to 4.
                if (counter > 0)
                    OnRequestRepeat(new RequestRepeatEvent(this, request, counter));

                DateTime stop = DateTime.Now;
                // Per-attempt wait is the larger of Processing and TransferTime(302), plus counter
                // cubed, plus 100 ms; if TransferTime(302) were 30 and Processing 0, the third
                // attempt (counter 2) waits 30 + 8 + 100 = 138 ms, still capped by the overall
                // deadline.
                DateTime wait = stop.AddMilliseconds(Math.Max(request.Processing, (Port as SerialPort).TransferTime(302)) + Math.Pow(counter, 3) + 100);
                while (wait > DateTime.Now && timeout > DateTime.Now)
                {
                    // Received messages that do not answer this request are dropped and polling
                    // continues.
                    if (Receive(out response))
                        if (request.CanTrigger(response))
                            return;
                    System.Threading.Thread.Sleep((Port as SerialPort).TransferTime(1));
                }
            }

            // Null tells the caller that no matching response arrived in time.
            response = null;
        }

        /// <summary>
        /// Starts with an empty handler so raising the event never meets a null delegate.
        /// </summary>
        public event Action<RequestRepeatEvent> OnRequestRepeat = (e) => { };

        public class RequestRepeatEvent : TimeEvent
        {
            public RequestMessage Request { get; private set; }
            public int Counter { get; private set; }

            public RequestRepeatEvent(object sender, RequestMessage request, int counter) : base(sender)
            {
                Request = request;
                Counter = counter;
            }

            public override string ToString()
            {
                return Strings.WordSequence(base.ToString(), Request, Counter);
            }
        }

        protected override byte[] SearchMembers(SmpCmdCode command)
        {
            List<byte> members = new List<byte>();
            charge = 0;

            // Addresses 0–255 are shuffled so modules are probed in random order.
            byte[] addresses = new byte[256];
            for (int address = 0; address < addresses.Length; ++address)
                addresses[address] = (byte)address;
            Random random = new Random();
            for (int i = 0; i < addresses.Length; ++i)
            {
                int index = random.Next(addresses.Length);
                byte switchTemp = addresses[index];
                addresses[index] = addresses[i];
                addresses[i] = switchTemp;
            }

            int iOffset = 0;
            // The second pass retries only the addresses that did not answer in the first.
            for (int i = 0; i < 2; ++i)
            {
                foreach (byte address in addresses)
                    if (!members.Contains(address))
                    {
                        (Port as SerialPort).Send(SmpProtocol.SerializeMessage(new RequestMessage(address, command)));
                        // Waits roughly ten bytes' transfer time plus 1 ms before reading the
                        // reply.
                        System.Threading.Thread.Sleep((Port as SerialPort).TransferTime(10) + 1);
                        byte[] bytes;
                        // Reads no more than the space left in buffer and appends it after bytes
                        // already held.
                        if ((Port as SerialPort).Receive(buffer.Length - iOffset, out bytes))
                        {
                            Buffer.BlockCopy(bytes, 0, buffer, iOffset, bytes.Length);
                            iOffset += bytes.Length;

                            int iIndex;
                            ProtocolMessage message;
                            // Parses one message from the accumulated bytes; if none parses and
                            // the buffer is full, iOffset is reset so later reads have room.
                            if (SmpProtocol.DeserializeMessage(buffer, 0, iOffset, out iIndex, out message))
                            {
                                // The message ends six bytes past its data length; remaining bytes
                                // move to the front and iOffset shrinks, e.g. a message at 0 with
                                // 4 data bytes and iOffset 12 leaves 2 bytes.
                                iIndex += message.Data.Length + 6;
                                Buffer.BlockCopy(buffer, iIndex, buffer, 0, iOffset -= iIndex);


                                if (!(message is ResponseMessage))
                                {
                                    continue;
                                }
                                if (members.Contains(message.Address))
                                {
                                    continue;
                                }
                                members.Add(message.Address);

                                // On an SelvinexSerial port the scan ends at the first module that
                                // answers; other ports scan every address.
                                if (!(Port is SelvinexSerial))
                                {
                                    continue;
                                }
                                return members.ToArray();
                            }
                            else
                                if (iOffset == buffer.Length)
                                    iOffset = 0;
                            
                        }
                    }
            }

            // A full scan returns addresses in ascending order.
            members.Sort();
            return members.ToArray();
        }

        /// <summary>
        /// The listener receives repeat events in addition to the base class events.
        /// </summary>
        public override void Subscribe(IListener listener)
        {
            base.Subscribe(listener);
            OnRequestRepeat += listener.OnEvent;
        }
        public override void Unsubscribe(IListener listener)
        {
            base.Unsubscribe(listener);
            OnRequestRepeat -= listener.OnEvent;
        }
    }
}
