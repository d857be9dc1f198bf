/*
 * Base for addressed protocol messages that carry a command and their own copy of a data slice;
 * ToString gives type, address, command and hex data.
 */
using System;

using Selvinex.Common;


namespace Selvinex.SMP
{
	internal class ProtocolMessage
	{
		public const Byte MAX_LENGTH = 254;
		
		public Byte Address { get; private set; }
		public SmpCmdCode Command { get; private set; }
		public Byte[] Data { get; private set; }
		
		protected ProtocolMessage(Byte address, SmpCmdCode command, Byte[] data, int offset, int length)
		{
			this.Address = address;
			this.Command = command;
			// Copies length bytes from offset, so later changes to the caller's array leave the
			// message unchanged.
			this.Data = new Byte[length];
			Buffer.BlockCopy(data, offset, this.Data, 0, length);
		}
		
		
		public override String ToString()
		{
			return Strings.WordSequence(GetType().Name, this.Address, this.Command, BitConverter.ToString(this.Data));
		}
	}
}
