using System;
using System.Linq;
using System.Windows.Forms;
using FirmwareManager.Tests.LoadJob;
using Selvinex.Common;
using Selvinex.Flash;
using Xunit;

namespace FirmwareManager.Tests.FlashJob
{
	/// <summary>The jobs of MainForm's Flash, Read and Write buttons, each a FlashTask on the stand-in module.</summary>
	public class FlashJobTests
	{
		/// <summary>The PTA image of the Flash tests: code in sector A, settings at the start of sector J.</summary>
		private static FlashProgram Pta() => new FlashProgram(Images.Coff(0x3F6000, new string[0],
			(".text", 0x3F6000, Images.Code, 0), ("info", 0x3D8000, Images.Info("PTA0", 3, "IMAGE"), 0)));

		[Fact]
		public void FlashIntoRawModuleAsksForOtpThenWritesSectionsAndOtp()
		{
			var program = Pta();
			using (var module = new StandIn(new byte[0])) {
				var run = Run.Of(new WriteFirmware(program), dialog => {
					// PTA boards offer 5.30, 5.40, 6.10, 6.20
					((ComboBox)dialog.Controls.Find("selvinexDropDownListBoardVersion", true)[0]).SelectedIndex = 2;
					return DialogResult.OK;
				});

				Assert.True(run.Finished, run.Fault?.Message);
				Assert.Equal(1, run.OtpAsked);
				byte[] flash = module.Content;
				foreach (FlashProgramSection section in program.Sections)
					Assert.Equal(program.Data.Skip(section.Offset).Take(section.Length), flash.Skip(StandIn.At(section.Address)).Take(section.Length));
				var otp = new OtpArea(flash.Skip(StandIn.At(StandIn.OtpAddress)).Take(OtpArea.DATA_LENGTH).ToArray());
				Assert.Equal(OtpArea.STRUCTURE_VERSION, otp.StructureVersion);
				Assert.Equal(610, otp.BoardVersion);
				Assert.Equal(DateTime.Now.Date, otp.FlashTimestamp.Date);
			}
		}

		[Fact]
		public void FlashIntoProgrammedModuleShowsOtpTimestampAndAsksNothing()
		{
			// OTP: structure 0x0100, built 2020 week 40, board 2.66, flashed 2025-03-04 05:06:07
			byte[] oldOtp = { 0x00, 0x01, 20, 40, 0x0A, 0x01, 0, 0, 20, 25, 3, 4, 0, 5, 6, 7 };
			using (var module = new StandIn(StandIn.Module(false, (0x3F6000, new byte[400]), (StandIn.OtpAddress, oldOtp)))) {
				var run = Run.Of(new WriteFirmware(Pta()));

				Assert.True(run.Finished, run.Fault?.Message);
				Assert.Equal(0, run.OtpAsked);
				Assert.Contains(FlashTaskMessage.OtpTimestamp.GetString(new DateTime(2025, 3, 4, 5, 6, 7)), run.Messages);
				Assert.Contains(FlashTaskMessage.HardwareVersion.GetString(2, 66), run.Messages);
				byte[] flash = module.Content;
				Assert.Equal(Images.Code, flash.Skip(StandIn.At(0x3F6000)).Take(Images.Code.Length));
				Assert.Equal(oldOtp, flash.Skip(StandIn.At(StandIn.OtpAddress)).Take(oldOtp.Length));
			}
		}

		[Fact]
		public void CancelOfTheOtpDialogAbortsBeforeAnythingIsErased()
		{
			byte[] before = StandIn.Module(false, (0x3F6000, new byte[400]), (0x3D8000, Images.Info("PTA0", 3)));
			using (var module = new StandIn(before)) {
				var run = Run.Of(new WriteFirmware(Pta()), dialog => DialogResult.Cancel);

				Assert.Equal(1, run.OtpAsked);
				Assert.Equal(FlashTaskMessage.ExecutionAborted.GetString(), run.Fault?.Message);
				Assert.Equal(before, module.Content);
			}
		}

		[Theory]
		[InlineData(false, 0x3D8020u, 9)]	// F281x: the last sector J is read first
		[InlineData(true, 0x3E8000u, 7)]	// F28035: sectors A..H in order, the block in the last one
		public void ReadSettingsFindsTheBlockInTheModule(bool f28035, uint address, int sector)
		{
			using (new StandIn(StandIn.Module(f28035, (address, Images.Info(f28035 ? "EVA0" : "PTA0", 3, "MODULE"))), f28035)) {
				var read = new ReadInfo(f28035 ? FlashProgramTargetProcessor.F28035 : FlashProgramTargetProcessor.F281x);
				var run = Run.Of(read);

				Assert.True(run.Finished, run.Fault?.Message);
				Assert.Equal("MODULE", read.Info.FirmwareParameters.ModuleName);
				Assert.Equal(sector, read.Info.SectorIndex);
			}
		}

		[Fact]
		public void WriteSettingsChangesOnlyTheSettingsBlockAndReadShowsIt()
		{
			// settings at the start of sector J with code after them in the same sector
			byte[] before = StandIn.Module(false, (0x3D8000, Images.Info("PTA0", 3, "OLDNAME")), (0x3D8100, Images.Code), (0x3F6000, Images.Code));
			using (var module = new StandIn(before)) {
				var read = new ReadInfo(FlashProgramTargetProcessor.F281x);
				Run.Of(read);
				read.Info.FirmwareParameters.ModuleName = "newname";

				var run = Run.Of(new WriteInfo(read.Info));

				Assert.True(run.Finished, run.Fault?.Message);
				byte[] after = module.Content;
				int name = InfoView.START_SIGN.Length + 26;
				Assert.Equal(Enumerable.Range(name, 7), Enumerable.Range(0, before.Length).Where(i => before[i] != after[i]));
				var again = new ReadInfo(FlashProgramTargetProcessor.F281x);
				Run.Of(again);
				Assert.Equal("newname", again.Info.FirmwareParameters.ModuleName);
			}
		}

		/// <summary>A job on a module that answers but does not suit it ends with its message (no module at all: FlashFormTests).</summary>
		[Theory]
		[InlineData(true, FlashTaskMessage.UnsuitableProcessor)]
		[InlineData(false, FlashTaskMessage.NoSettings)]
		public void JobOnUnsuitableModuleEndsWithItsMessage(bool f28035, object message)
		{
			using (new StandIn(new byte[0], f28035)) {
				var run = Run.Of(new ReadInfo(FlashProgramTargetProcessor.F281x));
				Assert.Equal(((Enum)message).GetString(), Assert.IsType<ErrorInfo>(run.Fault).Message);
			}
		}
	}
}
