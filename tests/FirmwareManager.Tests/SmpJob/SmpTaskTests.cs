using System;
using System.Linq;
using System.Threading;
using FirmwareManager;
using FirmwareManager.Tests.FlashJob;
using FirmwareManager.Tests.LoadJob;
using Selvinex.Flash;
using Selvinex.GUI;
using Selvinex.IO;
using Selvinex.SMP;
using Xunit;

namespace FirmwareManager.Tests.SmpJob
{
	/// <summary>The job: the port the dialog finds, SmpTask sends CMD_DISCONNECT to the stand-in module, which checks the password.</summary>
	public class SmpTaskTests
	{
		[Theory]
		[InlineData("secret", null)]
		[InlineData("wrong", "INFO_WRONG_PARAMETER")]
		public void DisconnectChecksThePassword(string password, string error)
		{
			// the module: a PTA board on address 12 whose settings hold the flash password
			byte[] info = Images.Info("PTA0", 3);
			new PtaSettings(info, InfoView.START_SIGN.Length) { ModuleId = 12, PasswordFlash = "secret" };
			using (new StandIn(StandIn.Module(false, (0x3D8000, info)))) {
				SerialPort port = SelectPortDialog.FindPorts(new[] { CommunicationPortInterfaceType.Serial })
					.OfType<SerialPort>().First(p => p.Vendor == CommunicationPortInterfaceVendor.SELVINEX);
				SmpTask task = new SmpTask(port, SmpCmdCode.CMD_DISCONNECT, 12, password);
				Exception fault = null;
				bool finished = false;
				using (ManualResetEvent done = new ManualResetEvent(false)) {
					task.OnFinish += e => { finished = true; done.Set(); };
					task.OnFail += e => { fault = e.Fault; done.Set(); };
					task.Launch();
					Assert.True(done.WaitOne(20000));
				}
				if (error == null)
					Assert.True(finished, fault?.Message);
				else
					Assert.Contains(error, Assert.IsAssignableFrom<Exception>(fault).Message);
			}
		}
	}
}
