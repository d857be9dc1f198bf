/*
 * Sends flash-programming data to, and receives replies from, the one Profibus slave whose address
 * matches Address, using the port handed to the base class. SendData splits a message into chunks
 * sized to that slave's output buffer, stamps each chunk with a running counter and waits up to
 * one second for a reply. If a reply's bytes 4–5 are nonzero, it is stored and sending stops.
 * ReceiveData hands out that stored reply before it polls the slave again, and both methods cut
 * replies to six bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;

using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.Flash
{
    /// <summary>Flash programming protocol over Profibus bus.</summary>
    internal class ProfibusFlash : FlashProtocol
    {
        private byte _address;
        /// <summary>
        /// Increments before each chunk is sent, so the first chunk carries 1; as a ushort it wraps
        /// to 0 after 65535.
        /// </summary>
        private ushort counter;
        /// <summary>
        /// Reply stored by SendData for the next ReceiveData call; null when there is none.
        /// </summary>
        private byte[] incoming;

        /// <summary>Hardware address of the module to address.</summary>
        public byte Address
        {
            get { return this._address; }
            private set { this._address = value; }
        }
        public ProfibusFlash(ProfibusPort port, byte address) : base(port)
        {
            this.Address = address;
        }
        protected override void SendData(byte[] data)
        {
            foreach (ProfibusPortSlave slave in (this.Port as ProfibusPort).Slaves)
            {
                if (slave.Address == this.Address)
                {
                    int left = data.Length;
                    do
                    {
                        byte[] input = new byte[slave.OutputLength];
                        // The last two bytes of each chunk hold the counter, so each chunk carries
                        // OutputLength minus 2 bytes of payload; with OutputLength 32, a 70-byte
                        // message goes out as 30, 30 and 10 bytes, and any unused bytes stay zero.
                        int length = Math.Min(left, input.Length - 2);
                        Buffer.BlockCopy(data, data.Length - left, input, 0, length);
                        Buffer.BlockCopy(BitConverter.GetBytes(this.counter += 1), 0, input, input.Length - 2, 2);
                        // Send data over
                        (this.Port as ProfibusPort).Send(slave, input);
                        // Check if data has arrived; otherwise, error
                        DateTime now = DateTime.Now, limit = now.AddSeconds(1);
                        while (((this.Port as ProfibusPort).Receive(slave, out input) == false) && (limit > DateTime.Now))
                        {
                            Thread.Sleep(1);
                        }
                        if (input != null)
                        {
                            // Only 6 byte ACK will be sent
                            Array.Resize(ref input, 6);
                            // A nonzero value here ends the transfer early: the reply is kept for
                            // ReceiveData and the remaining chunks are not sent.
                            if (BitConverter.ToUInt16(input, 4) != 0)
                            {
                                this.incoming = Bytes.Combine(this.incoming, input);
                                return;
                            }
    
                            left -= length;
                        }
                        else
                            return;
                    } while (left > 0);
                    // Stops at the first slave with a matching address; if no slave matches,
                    // nothing is sent.
                    break;
                }
            }
        }
        protected override bool ReceiveData(out byte[] data)
        {
            data = null;
            // Incoming data after last transmission? Use if available
            if (this.incoming != null)
            {
                // The stored reply is cleared after it is handed out, so it is returned only once.
                data = Bytes.Extract(this.incoming, this.incoming.Length);
                this.incoming = null;
            }
            else
            {
                foreach (ProfibusPortSlave slave in (this.Port as ProfibusPort).Slaves)
                {
                    if (slave.Address == this.Address)
                    {
                        if ((this.Port as ProfibusPort).Receive(slave, out data) == false)
                            break;
                        else
                        {
                            // Only 6 byte ACK will be sent
                            Array.Resize(ref data, 6);
                            break;
                        }
                    }
                }
            }

            return (data != null);
        }
    }
}
