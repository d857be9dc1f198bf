using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using FirmwareManager;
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
		/// <summary>Writes the stand-in's module file: F281x flash with the InfoView of a PTA board on address 12 holding the flash password.</summary>
		private static void WriteModule(string password)
		{
			string file = Environment.GetEnvironmentVariable("FTD2XX_MODULE_FILE");
			if (string.IsNullOrEmpty(file))
				Environment.SetEnvironmentVariable("FTD2XX_MODULE_FILE", file = Path.Combine(Path.GetTempPath(), "smpjob-module.bin"));
			byte[] image = Enumerable.Repeat((byte)0xFF, 0x40000).ToArray();
			byte[] sign = Encoding.ASCII.GetBytes(InfoView.START_SIGN);
			sign.CopyTo(image, 0);
			Array.Clear(image, sign.Length, InfoView.DATA_LENGTH);
			image[sign.Length + 4] = 3;		// protocol version (PtaSettings layout)
			image[sign.Length + 6] = 12;	// module identifier
			Encoding.ASCII.GetBytes(password).CopyTo(image, sign.Length + 98);
			Encoding.ASCII.GetBytes("A0PT").CopyTo(image, sign.Length + 150);	// "PTA0"
			File.WriteAllBytes(file, image);
		}

		[Theory]
		[InlineData("secret", null)]
		[InlineData("wrong", "INFO_WRONG_PARAMETER")]
		public void DisconnectChecksThePassword(string password, string error)
		{
			WriteModule("secret");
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
