using System;
using System.Collections.Generic;
using System.Threading;

using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.Flash
{
	/// <summary>
	/// Command protocol of the flash bootloader, over any transport a subclass provides through
	/// SendData and ReceiveData.
	/// <para>Framing (all multi-byte fields little-endian, CRC = CRC-16/CCITT-FALSE of Bytes.Crc16):</para>
	/// <para>Command header, host to module, 10 bytes: code (ushort, CommandHeaderFlashCode),
	/// argument (uint: word address for GetMemory and Program, sector mask for Erase, else 0),
	/// count (ushort: words for GetMemory and Program, else 0), CRC of the first 8 bytes.</para>
	/// <para>Acknowledgement, module to host, 6 bytes: code (ushort, echoed), value (ushort: the
	/// header's count, or a data block's sequence number), status (ushort: ACK 0x0006 or NAK 0x0015,
	/// never 0).</para>
	/// <para>Phases: the header is answered by an acknowledgement (HeaderSuccess / HeaderFailure;
	/// no answer within the timeout is a HeaderFailure too). A request (GetVersionSelvinex 4 bytes,
	/// GetCpuCount 2, GetCpuType 4, GetHardwareId 2, GetMemory 2 per word) follows its ACK with the
	/// payload and its CRC (RequestSuccess). Program then sends its words in data blocks of at most
	/// BLOCK_WORDS words: sequence number (ushort), words, CRC of both; each block is acknowledged
	/// with its sequence number as value (DataSuccess / DataFailure). Erase after its header ACK,
	/// and Program after its last block, get a second acknowledgement with the outcome of the
	/// flash operation (FlashSuccess / FlashFailure). The sequence number of the first block after
	/// the bootloader has started is 1 and runs on over all Program commands. Abort is not
	/// acknowledged: the module leaves its bootloader, so Abort returns HeaderFailure.</para>
	/// <para>Any reply at all sets FeedbackReceipt. Each wait lasts the transfer time of the bytes
	/// expected plus one second (plus the erase time per sector for Erase).</para>
	/// </summary>
	public abstract class FlashProtocol
	{
		private const int HEADER_LENGTH = 10;
		private const int ACK_LENGTH = 6;
		private const ushort ACK = 0x0006;
		private const ushort NAK = 0x0015;
		/// <summary>Words per Program data block.</summary>
		private const int BLOCK_WORDS = 64;
		/// <summary>Words per Program command; longer data is programmed by several commands.</summary>
		private const int PROGRAM_WORDS = 0x8000;
		/// <summary>Longest time in milliseconds the module takes to erase one sector.</summary>
		private const int ERASE_TIME = 5000;

		/// <summary>Bytes received but not yet taken by a phase.</summary>
		private readonly List<byte> incoming = new List<byte>();

		public CommunicationPort Port
		{
			get;
			private set;
		}

		protected FlashProtocol(CommunicationPort port)
		{
			this.Port = port;
		}

		protected abstract void SendData(byte[] data);

		/// <summary>
		/// Returns false, or a null data, when nothing has arrived yet.
		/// </summary>
		protected abstract bool ReceiveData(out byte[] data);

		public FlashProtocolCommandResult GetVersionSelvinex(out uint version)
		{
			byte[] data;
			FlashProtocolCommandResult result = Request(CommandHeaderFlashCode.GetVersionSelvinex, 0, 0, 4, out data);
			version = (data != null) ? BitConverter.ToUInt32(data, 0) : 0;
			return result;
		}

		public FlashProtocolCommandResult GetCpuCount(out ushort count)
		{
			byte[] data;
			FlashProtocolCommandResult result = Request(CommandHeaderFlashCode.GetCpuCount, 0, 0, 2, out data);
			count = (data != null) ? BitConverter.ToUInt16(data, 0) : (ushort)0;
			return result;
		}

		public FlashProtocolCommandResult GetCpuType(out ushort type, out ushort subType)
		{
			byte[] data;
			FlashProtocolCommandResult result = Request(CommandHeaderFlashCode.GetCpuType, 0, 0, 4, out data);
			type = (data != null) ? BitConverter.ToUInt16(data, 0) : (ushort)0;
			subType = (data != null) ? BitConverter.ToUInt16(data, 2) : (ushort)0;
			return result;
		}

		public FlashProtocolCommandResult GetHardwareId(out ushort id)
		{
			byte[] data;
			FlashProtocolCommandResult result = Request(CommandHeaderFlashCode.GetHardwareId, 0, 0, 2, out data);
			id = (data != null) ? BitConverter.ToUInt16(data, 0) : (ushort)0;
			return result;
		}

		/// <summary>
		/// Reads words from the word address on; data gets two bytes per word.
		/// </summary>
		public FlashProtocolCommandResult GetMemory(uint address, ushort words, out byte[] data)
		{
			return Request(CommandHeaderFlashCode.GetMemory, address, words, words * 2, out data);
		}

		/// <summary>
		/// Erases the sectors of the mask, bit 0 for sector A.
		/// </summary>
		public FlashProtocolCommandResult Erase(uint sectors)
		{
			FlashProtocolCommandResult result = SendHeader(CommandHeaderFlashCode.Erase, sectors, 0);
			if ((result & FlashProtocolCommandResult.HeaderSuccess) == FlashProtocolCommandResult.HeaderSuccess)
			{
				int count = 0;
				for (uint mask = sectors; mask != 0; mask >>= 1)
					count += (int)(mask & 1);
				result |= ReceiveAcknowledge(CommandHeaderFlashCode.Erase, 0, Timeout(ACK_LENGTH) + count * ERASE_TIME,
					FlashProtocolCommandResult.FlashSuccess, FlashProtocolCommandResult.FlashFailure);
			}
			return result;
		}

		/// <summary>
		/// Programs length bytes of data from offset on (whole words) at the word address. last is
		/// the sequence number of the next data block and is carried on past the blocks sent.
		/// </summary>
		public FlashProtocolCommandResult Program(uint address, byte[] data, int offset, int length, ref ushort last)
		{
			FlashProtocolCommandResult result;
			int words = length / 2;
			int done = 0;
			do
			{
				ushort count = (ushort)Math.Min(words - done, PROGRAM_WORDS);
				result = SendHeader(CommandHeaderFlashCode.Program, address + (uint)done, count);
				if ((result & FlashProtocolCommandResult.HeaderSuccess) != FlashProtocolCommandResult.HeaderSuccess)
					return result;
				for (int block = 0; block < count; block += BLOCK_WORDS)
				{
					int size = Math.Min(count - block, BLOCK_WORDS) * 2;
					byte[] frame = new byte[size + 4];
					BitConverter.GetBytes(last).CopyTo(frame, 0);
					Buffer.BlockCopy(data, offset + (done + block) * 2, frame, 2, size);
					BitConverter.GetBytes(Bytes.Crc16(frame, 0, size + 2)).CopyTo(frame, size + 2);
					SendData(frame);
					result |= ReceiveAcknowledge(CommandHeaderFlashCode.Program, last, Timeout(frame.Length + ACK_LENGTH),
						FlashProtocolCommandResult.DataSuccess, FlashProtocolCommandResult.DataFailure);
					if ((result & FlashProtocolCommandResult.DataFailure) == FlashProtocolCommandResult.DataFailure)
						return result;
					last++;
				}
				result |= ReceiveAcknowledge(CommandHeaderFlashCode.Program, count, Timeout(ACK_LENGTH),
					FlashProtocolCommandResult.FlashSuccess, FlashProtocolCommandResult.FlashFailure);
				done += count;
			} while ((done < words) && ((result & FlashProtocolCommandResult.FlashSuccess) == FlashProtocolCommandResult.FlashSuccess));
			return result;
		}

		/// <summary>
		/// Makes the module leave its bootloader; it does not acknowledge, so HeaderFailure is the
		/// expected result.
		/// </summary>
		public FlashProtocolCommandResult Abort()
		{
			return SendHeader(CommandHeaderFlashCode.Abort, 0, 0);
		}

		private FlashProtocolCommandResult Request(CommandHeaderFlashCode code, uint argument, ushort count, int length, out byte[] data)
		{
			data = null;
			FlashProtocolCommandResult result = SendHeader(code, argument, count);
			if ((result & FlashProtocolCommandResult.HeaderSuccess) == FlashProtocolCommandResult.HeaderSuccess)
			{
				byte[] payload;
				if (Receive(length + 2, Timeout(length + 2), out payload) &&
					(Bytes.Crc16(payload, 0, length) == BitConverter.ToUInt16(payload, length)))
				{
					data = Bytes.Extract(payload, 0, length);
					result |= FlashProtocolCommandResult.RequestSuccess;
				}
			}
			return result;
		}

		private FlashProtocolCommandResult SendHeader(CommandHeaderFlashCode code, uint argument, ushort count)
		{
			// Bytes left over from an earlier exchange belong to no phase of this command.
			incoming.Clear();
			byte[] header = new byte[HEADER_LENGTH];
			BitConverter.GetBytes((ushort)code).CopyTo(header, 0);
			BitConverter.GetBytes(argument).CopyTo(header, 2);
			BitConverter.GetBytes(count).CopyTo(header, 6);
			BitConverter.GetBytes(Bytes.Crc16(header, 0, 8)).CopyTo(header, 8);
			SendData(header);
			return ReceiveAcknowledge(code, count, Timeout(HEADER_LENGTH + ACK_LENGTH),
				FlashProtocolCommandResult.HeaderSuccess, FlashProtocolCommandResult.HeaderFailure);
		}

		/// <summary>
		/// An acknowledgement for another code or value, or with another status than ACK, counts as
		/// failure.
		/// </summary>
		private FlashProtocolCommandResult ReceiveAcknowledge(CommandHeaderFlashCode code, ushort value, int timeout,
			FlashProtocolCommandResult success, FlashProtocolCommandResult failure)
		{
			byte[] ack;
			if (!Receive(ACK_LENGTH, timeout, out ack))
				return (ack.Length > 0) ? FlashProtocolCommandResult.FeedbackReceipt | failure : failure;
			if ((BitConverter.ToUInt16(ack, 0) == (ushort)code) && (BitConverter.ToUInt16(ack, 2) == value) &&
				(BitConverter.ToUInt16(ack, 4) == ACK))
				return FlashProtocolCommandResult.FeedbackReceipt | success;
			return FlashProtocolCommandResult.FeedbackReceipt | failure;
		}

		/// <summary>
		/// Collects length bytes within timeout milliseconds; on timeout data holds what came.
		/// </summary>
		private bool Receive(int length, int timeout, out byte[] data)
		{
			DateTime limit = DateTime.Now.AddMilliseconds(timeout);
			while (incoming.Count < length)
			{
				byte[] chunk;
				if (ReceiveData(out chunk) && (chunk != null))
					incoming.AddRange(chunk);
				else if (limit < DateTime.Now)
				{
					data = incoming.ToArray();
					incoming.Clear();
					return false;
				}
				else
					Thread.Sleep(1);
			}
			data = incoming.GetRange(0, length).ToArray();
			incoming.RemoveRange(0, length);
			return true;
		}

		/// <summary>
		/// Transfer time of amount bytes plus one second, as SerialFlash waits; one second on ports
		/// without a baud rate.
		/// </summary>
		private int Timeout(int amount)
		{
			SerialPort serial = Port as SerialPort;
			return ((serial != null) ? serial.TransferTime(amount) : 0) + 1000;
		}
	}
}
