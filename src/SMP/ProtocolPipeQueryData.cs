/*
 * A copy of a request plus pipe tracking: query state, counter and deadline stamped at send, and
 * the matched response.
 */
using System;

namespace Selvinex.SMP
{
	internal class ProtocolPipeQueryData : RequestMessage
	{
		public ProtocolPipeQueryState State { get; set; }
		public Byte Counter { get; set; }
		public DateTime Deadline { get; set; }
		public ResponseMessage Response { get; set; }

		public ProtocolPipeQueryData(RequestMessage request)
			: base(request.Address, request.Command, request.Data)
		{
		}
	}
}
