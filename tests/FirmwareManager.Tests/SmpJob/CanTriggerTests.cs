using Selvinex.SMP;
using Xunit;

namespace FirmwareManager.Tests.SmpJob
{
	/// <summary>Which response ends a request's wait (RequestMessage.CanTrigger), as every socket asks.</summary>
	public class CanTriggerTests
	{
		[Theory]
		[InlineData(SmpCmdCode.CMD_DISCONNECT, "", 12, SmpCmdCode.CMD_DISCONNECT, "", true)]		// same address, same command
		[InlineData(SmpCmdCode.CMD_DISCONNECT, "", 13, SmpCmdCode.CMD_DISCONNECT, "", false)]	// other address
		[InlineData(SmpCmdCode.CMD_DISCONNECT, "", 12, SmpCmdCode.CMD_ERROR, "02", false)]		// other command: CMD_ERROR answers only the two below
		[InlineData(SmpCmdCode.CMD_FAST_STOP, "", 12, SmpCmdCode.CMD_ERROR, "02", true)]
		[InlineData(SmpCmdCode.CMD_FAST_STOP, "", 12, SmpCmdCode.CMD_ERROR, "02 00", false)]		// not an error notification
		[InlineData(SmpCmdCode.CMD_HWTEST, "FF FF", 12, SmpCmdCode.CMD_ERROR, "02", true)]
		[InlineData(SmpCmdCode.CMD_HWTEST, "01 00", 12, SmpCmdCode.CMD_ERROR, "02", false)]
		public void ResponseTriggersRequest(SmpCmdCode command, string data, byte address, SmpCmdCode answer, string answerData, bool triggers)
		{
			RequestMessage request = new RequestMessage(12, command, SmpProtocolTests.Hex(data));
			Assert.Equal(triggers, request.CanTrigger(ResponseMessage.Interpret(address, answer, SmpProtocolTests.Hex(answerData))));
		}
	}
}
