/*
 * Holds one CAN frame: an identifier, a payload array and a DLC byte that may differ from the
 * payload length. Payload bytes map to a ulong little-endian, with byte 0 as the lowest eight
 * bits, both when built from a value and when read back through Value.
 */
using System;

namespace Selvinex.IO
{
    partial class CanFrame
    {
        public CanFrame(uint identifier, int length, int dlc)
        {
            this.Identifier = identifier;
            this.Data = new byte[length];
            this.Dlc = (byte)dlc;
        }
        /// <summary>
        /// Uses the payload length as the DLC.
        /// </summary>
        public CanFrame(uint identifier, int length) : this(identifier, length, length)
        {
        }
        /// <summary>
        /// Copies the bytes, so later changes to the caller's array do not reach the frame.
        /// </summary>
        public CanFrame(uint identifier, byte[] data) : this(identifier, data.Length)
        {
            Buffer.BlockCopy(data, 0, this.Data, 0, data.Length);
        }
        public CanFrame(uint identifier, int length, int dlc, ulong value) : this(identifier, length, dlc)
        {
            for (int i = 0; i < this.Data.Length; i++)
            {
                // With length 2 and value 0x1234, Data becomes {0x34, 0x12}; bytes of value above
                // the payload length are dropped.
                this.Data[i] = (byte)(value >> (i * 8));
            }
        }
        public const byte MAX_LENGTH = 8;
        public const byte MAX_DLC = 15;

        public uint Identifier { get; private set; }
        public byte[] Data { get; private set; }
        public byte Dlc { get; private set; }

        public ulong Value
        {
            get
            {
                ulong output = 0;
                for (int i = 0; i < Data.Length; i++)
                {
                    output |= (ulong)Data[i] << (i * 8);
                }
                return output;
            }
        }

        public override string ToString()
        {
            // Identifier prints as uppercase hex, for example 0x1A5 as 1A5.
            return Common.Strings.WordSequence(
                Identifier.ToString("X"),
                BitConverter.ToString(Data),
                Dlc
            );
        }
    }
}
