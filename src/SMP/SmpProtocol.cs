using System;
using Selvinex.Common;

namespace Selvinex.SMP
{
    /// <summary>
    /// Serial framing of protocol messages (serial and other byte-stream ports).
    /// <para>
    /// Frame layout, 6 bytes around address, command and data (n = Data.Length, 0 to MAX_LENGTH):
    /// </para>
    /// <code>
    ///   byte 0       start: 0x05 (REQUEST_START) host to module, 0x06 (RESPONSE_START) module to host
    ///   byte 1       address of the module
    ///   byte 2       length = n + 1 (counts the command byte, as byte 0 of a CAN or Profibus frame)
    ///   byte 3       command (SmpCmdCode)
    ///   byte 4..n+3  data
    ///   byte n+4     CRC low byte  } Bytes.Crc16 (CRC-16/CCITT-FALSE) over bytes 0..n+3,
    ///   byte n+5     CRC high byte }   stored little-endian
    /// </code>
    /// A receiver scans for a start byte whose frame is complete and whose checksum is right, so
    /// junk in front of a frame and frames with a bad checksum are skipped.
    /// </summary>
    internal static class SmpProtocol
    {
        /// <summary>
        /// First byte of a request frame (host to module).
        /// </summary>
        public const byte REQUEST_START = 0x05;

        /// <summary>
        /// First byte of a response frame (module to host).
        /// </summary>
        public const byte RESPONSE_START = 0x06;

        /// <summary>
        /// Builds the frame of a request.
        /// </summary>
        public static byte[] SerializeMessage(RequestMessage request)
        {
            byte[] frame = new byte[request.Data.Length + 6];
            frame[0] = REQUEST_START;
            frame[1] = request.Address;
            frame[2] = (byte)(request.Data.Length + 1);
            frame[3] = (byte)request.Command;
            Buffer.BlockCopy(request.Data, 0, frame, 4, request.Data.Length);
            ushort crc = Bytes.Crc16(frame, 0, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Finds the first complete frame with a valid checksum in count bytes from offset. On
        /// success start is the index of its first byte (the bytes before it are junk) and the
        /// frame takes message.Data.Length + 6 bytes; a request frame gives a RequestMessage, a
        /// response frame a ResponseMessage. False while no such frame is in the bytes.
        /// </summary>
        public static bool DeserializeMessage(byte[] buffer, int offset, int count, out int start, out ProtocolMessage message)
        {
            for (start = offset; start + 6 <= offset + count; ++start)
            {
                if (buffer[start] != REQUEST_START && buffer[start] != RESPONSE_START)
                    continue;
                int length = buffer[start + 2] - 1;
                if (length < 0 || start + length + 6 > offset + count)
                    continue;
                ushort crc = Bytes.Crc16(buffer, start, length + 4);
                if (buffer[start + length + 4] != (byte)crc || buffer[start + length + 5] != (byte)(crc >> 8))
                    continue;
                if (buffer[start] == REQUEST_START)
                {
                    byte[] data = new byte[length];
                    Buffer.BlockCopy(buffer, start + 4, data, 0, length);
                    message = new RequestMessage(buffer[start + 1], (SmpCmdCode)buffer[start + 3], data);
                }
                else
                    message = ResponseMessage.Interpret(buffer[start + 1], (SmpCmdCode)buffer[start + 3], buffer, start + 4, length);
                return true;
            }
            start = offset;
            message = null;
            return false;
        }

        /// <summary>
        /// Formats a version packed as major * 100 + minor, e.g. 215 gives "2.15".
        /// </summary>
        public static string FormatVersion(ushort version)
        {
            return string.Format("{0}.{1:d2}", version / 100, version % 100);
        }
    }
}
