using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.IO;
using Xunit;

namespace FirmwareManager.Tests.FlashJob
{
	/// <summary>
	/// One module of the ftd2xx stand-in for a test: its module file in a temp folder, chosen by
	/// FTD2XX_MODULE_FILE / FTD2XX_MODULE_CPU, which the stand-in reads when the port is opened.
	/// </summary>
	internal sealed class StandIn : IDisposable
	{
		public const uint OtpAddress = 0x3D7800;
		private readonly string folder = Path.Combine(Path.GetTempPath(), "flashjob-" + Guid.NewGuid().ToString("N"));
		private readonly string oldFile = Environment.GetEnvironmentVariable("FTD2XX_MODULE_FILE");
		private readonly string oldCpu = Environment.GetEnvironmentVariable("FTD2XX_MODULE_CPU");
		private readonly string file;

		/// <summary>content null: no module file (no module answers); empty: a blank raw module.</summary>
		public StandIn(byte[] content, bool f28035 = false)
		{
			Directory.CreateDirectory(folder);
			file = Path.Combine(folder, "module.bin");
			if (content != null)
				File.WriteAllBytes(file, content);
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_FILE", file);
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_CPU", f28035 ? "F28035" : null);
		}

		public byte[] Content => File.ReadAllBytes(file);

		/// <summary>Byte position of a word address in a module file: the flash from its lowest sector up to 0x3F8000, then 1024 OTP words.</summary>
		public static int At(uint address, bool f28035 = false)
		{
			uint flash = f28035 ? 0x3E8000u : 0x3D8000u;
			return (int)(address >= flash ? address - flash : 0x3F8000 - flash + address - OtpAddress) * 2;
		}

		/// <summary>A module file: erased flash and OTP with the given bytes at word addresses.</summary>
		public static byte[] Module(bool f28035, params (uint address, byte[] data)[] parts)
		{
			byte[] file = Enumerable.Repeat((byte)0xFF, At(OtpAddress + 1024, f28035)).ToArray();
			foreach (var part in parts)
				part.data.CopyTo(file, At(part.address, f28035));
			return file;
		}

		public static SerialPort Port() => new SelvinexSerial(SelvinexSerial.Find()[0], SerialPortBaudRate.Baud38400);

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_FILE", oldFile);
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_CPU", oldCpu);
			Directory.Delete(folder, true);
		}
	}

	/// <summary>Runs a flash task on a port as FlashForm does and collects what it reports.</summary>
	internal sealed class Run : IListener
	{
		private readonly ManualResetEvent done = new ManualResetEvent(false);
		private Func<OtpEdit, DialogResult> otp;

		public List<string> Messages { get; } = new List<string>();
		public Exception Fault { get; private set; }
		public bool Finished { get; private set; }
		public int OtpAsked { get; private set; }

		/// <summary>otp answers the OTP dialog (null: Cancel).</summary>
		public static Run Of(FlashTask task, Func<OtpEdit, DialogResult> otp = null)
		{
			var run = new Run { otp = otp ?? (d => DialogResult.Cancel) };
			task.Subscribe(run);
			task.Launch(StandIn.Port());
			Assert.True(run.done.WaitOne(30000), "the task did not end");
			return run;
		}

		public void OnEvent(TimeEvent e)
		{
			if (e is TaskThread.MessageEvent)
				lock (Messages) Messages.Add((e as TaskThread.MessageEvent).Message);
			else if (e is WriteFirmware.OtpEvent) {
				OtpAsked++;
				(e as WriteFirmware.OtpEvent).Dialog.DialogResult = otp((e as WriteFirmware.OtpEvent).Dialog);
			}
			else if (e is TaskThread.FinishEvent) {
				Finished = true;
				done.Set();
			}
			else if (e is TaskThread.FailEvent) {
				Fault = (e as TaskThread.FailEvent).Fault;
				done.Set();
			}
		}
	}
}
