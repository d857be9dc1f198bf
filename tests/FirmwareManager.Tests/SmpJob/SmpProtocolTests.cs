using System;
using System.Linq;
using Selvinex.SMP;
using Xunit;

namespace FirmwareManager.Tests.SmpJob
{
	/// <summary>The serial framing [start][address][n+1][command][data][CRC16 LE] of SmpProtocol, with the frames of the stand-in module.</summary>
	public class SmpProtocolTests
	{
		internal static byte[] Hex(string s) => s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToByte(x, 16)).ToArray();

		[Fact]
		public void RequestRoundTripsAndResponseIsFoundBehindWhatIsDropped()
		{
			RequestMessage request = new RequestMessage(12, SmpCmdCode.CMD_DISCONNECT, Hex("73 65 63 72 65 74"));
			byte[] frame = SmpProtocol.SerializeMessage(request);
			Assert.Equal(Hex("05 0C 07 13 73 65 63 72 65 74 E5 B1"), frame);

			Assert.True(SmpProtocol.DeserializeMessage(frame, 0, frame.Length, out int start, out ProtocolMessage message));
			RequestMessage back = Assert.IsType<RequestMessage>(message);
			Assert.Equal(new object[] { 0, (byte)12, SmpCmdCode.CMD_DISCONNECT }, new object[] { start, back.Address, back.Command });
			Assert.Equal(request.Data, back.Data);

			// start bytes with a bad checksum and with a length past the end are dropped; then the module's
			// reply to a wrong password: CMD_DISCONNECT from address 12 with error INFO_WRONG_PARAMETER
			byte[] reply = Hex("05 06 05 0C 06 0C 02 13 02 B9 8B");
			Assert.True(SmpProtocol.DeserializeMessage(reply, 0, reply.Length, out start, out message));
			Assert.Equal(4, start);
			Assert.Equal((byte)12, message.Address);
			Assert.Equal(SmpErrorCode.INFO_WRONG_PARAMETER, Assert.IsType<ErrorNotification>(message).Error);
		}
	}
}
