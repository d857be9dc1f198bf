using System;
using System.Collections.Generic;
using System.Linq;
using Selvinex.Common;
using Selvinex.Flash;
using Xunit;

using R = Selvinex.Flash.FlashProtocolCommandResult;

namespace FirmwareManager.Tests.FlashJob
{
	/// <summary>The framing and the results of FlashProtocol (top of src/Flash/FlashProtocol.cs).</summary>
	public class FlashProtocolTests
	{
		/// <summary>FlashProtocol over a wire that records what is sent and answers each send with the next reply.</summary>
		private class Wire : FlashProtocol
		{
			private readonly Queue<byte[]> replies;
			private readonly List<byte> pending = new List<byte>();

			public Wire(params byte[][] replies) : base(null)
			{
				this.replies = new Queue<byte[]>(replies);
			}

			public List<byte[]> Sent { get; } = new List<byte[]>();

			protected override void SendData(byte[] data)
			{
				Sent.Add(data);
				if (replies.Count > 0)
					pending.AddRange(replies.Dequeue());
			}

			protected override bool ReceiveData(out byte[] data)
			{
				data = pending.ToArray();
				pending.Clear();
				return data.Length > 0;
			}
		}

		private static byte[] Le(params int[] words) => words.SelectMany(w => BitConverter.GetBytes((ushort)w)).ToArray();

		private static byte[] WithCrc(byte[] bytes) => bytes.Concat(BitConverter.GetBytes(Bytes.Crc16(bytes, 0, bytes.Length))).ToArray();

		private static byte[] Ack(int code, int value, int status = 0x0006) => Le(code, value, status);

		[Fact]
		public void FramesOfARequestAndOfAProgram()
		{
			byte[] payload = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
			var wire = new Wire(Ack(4, 50).Concat(WithCrc(payload)).ToArray());
			byte[] data;
			Assert.Equal(R.FeedbackReceipt | R.HeaderSuccess | R.RequestSuccess, wire.GetMemory(0x3D7800, 50, out data));
			// code, word address, count, CRC of the 8 bytes before
			Assert.Equal(WithCrc(Le(0x0004, 0x7800, 0x003D, 50)), wire.Sent.Single());
			Assert.Equal(payload, data);

			byte[] words = Enumerable.Range(0, 140).Select(i => (byte)i).ToArray(); // 70 words: blocks of 64 and 6
			wire = new Wire(Ack(2, 70), Ack(2, 5), Ack(2, 6).Concat(Ack(2, 70)).ToArray());
			ushort last = 5;
			Assert.Equal(R.FeedbackReceipt | R.HeaderSuccess | R.DataSuccess | R.FlashSuccess, wire.Program(0x3F6000, words, 0, words.Length, ref last));
			Assert.Equal(7, last); // the block number runs on
			Assert.Equal(WithCrc(Le(0x0002, 0x6000, 0x003F, 70)), wire.Sent[0]);
			Assert.Equal(WithCrc(Le(5).Concat(words.Take(128)).ToArray()), wire.Sent[1]);
			Assert.Equal(WithCrc(Le(6).Concat(words.Skip(128)).ToArray()), wire.Sent[2]);
		}

		/// <summary>A request succeeds only with an ACK for its own code and count and a payload with the right CRC.</summary>
		[Theory]
		[InlineData("no answer", R.HeaderFailure)]
		[InlineData("payload CRC wrong", R.FeedbackReceipt | R.HeaderSuccess)]
		[InlineData("NAK", R.FeedbackReceipt | R.HeaderFailure)]
		[InlineData("ACK for another code", R.FeedbackReceipt | R.HeaderFailure)]
		public void RequestResults(string reply, R expected)
		{
			byte[] payload = WithCrc(Le(2, 3));
			if (reply == "payload CRC wrong")
				payload[4] ^= 1;
			byte[] ack = reply == "NAK" ? Ack(5, 0, 0x0015) : Ack(reply == "ACK for another code" ? 6 : 5, 0);
			var wire = reply == "no answer" ? new Wire() : new Wire(ack.Concat(payload).ToArray());
			ushort type, revision;
			Assert.Equal(expected, wire.GetCpuType(out type, out revision));
		}

		/// <summary>A NAK for a data block (a wrong block number) stops the program; a NAK after the blocks (flash not erased) fails it.</summary>
		[Theory]
		[InlineData(0x0015, 0x0006, R.FeedbackReceipt | R.HeaderSuccess | R.DataFailure)]
		[InlineData(0x0006, 0x0015, R.FeedbackReceipt | R.HeaderSuccess | R.DataSuccess | R.FlashFailure)]
		public void ProgramRefusalsGiveTheirFailure(int block, int flash, R expected)
		{
			var wire = new Wire(Ack(2, 4), Ack(2, 1, block).Concat(Ack(2, 4, flash)).ToArray());
			ushort last = 1;
			Assert.Equal(expected, wire.Program(0x3F6000, new byte[8], 0, 8, ref last));
		}
	}
}
