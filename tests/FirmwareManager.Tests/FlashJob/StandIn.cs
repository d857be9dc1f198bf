using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
		public const uint F281xBase = 0x3D8000, F28035Base = 0x3E8000, OtpAddress = 0x3D7800;
		private readonly string folder = Path.Combine(Path.GetTempPath(), "flashjob-" + Guid.NewGuid().ToString("N"));
		private readonly string oldFile = Environment.GetEnvironmentVariable("FTD2XX_MODULE_FILE");
		private readonly string oldCpu = Environment.GetEnvironmentVariable("FTD2XX_MODULE_CPU");
		private readonly uint flashBase;

		/// <summary>content null: no module file (no module answers); empty: a blank raw module.</summary>
		public StandIn(byte[] content, bool f28035 = false)
		{
			Directory.CreateDirectory(folder);
			File = Path.Combine(folder, "module.bin");
			flashBase = f28035 ? F28035Base : F281xBase;
			if (content != null)
				System.IO.File.WriteAllBytes(File, content);
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_FILE", File);
			Environment.SetEnvironmentVariable("FTD2XX_MODULE_CPU", f28035 ? "F28035" : null);
		}

		public string File { get; }

		public byte[] Content => System.IO.File.ReadAllBytes(File);

		/// <summary>Byte position of a word address in the module file (flash from its base, then OTP).</summary>
		public int At(uint address) => address >= flashBase ? (int)(address - flashBase) * 2 : FlashBytes + (int)(address - OtpAddress) * 2;

		public int FlashBytes => (int)(0x3F8000 - flashBase) * 2;

		/// <summary>A module file: erased flash and OTP with the given bytes at word addresses.</summary>
		public static byte[] Module(bool f28035, params (uint address, byte[] data)[] parts)
		{
			uint start = f28035 ? F28035Base : F281xBase;
			byte[] file = Enumerable.Repeat((byte)0xFF, (int)(0x3F8000 - start) * 2 + 2048).ToArray();
			foreach (var part in parts)
				part.data.CopyTo(file, part.address >= start ? (int)(part.address - start) * 2 : (int)(0x3F8000 - start) * 2 + (int)(part.address - OtpAddress) * 2);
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

	/// <summary>Images for the jobs: a settings block, a TI COFF file and a raw F281x image.</summary>
	internal static class Images
	{
		public static readonly byte[] Code = Enumerable.Range(0, 400).Select(i => (byte)(i * 7 + 3)).ToArray();

		/// <summary>START_SIGN and the 214 bytes; the identifier's bytes 150..153 are read as 152, 153, 150, 151.</summary>
		public static byte[] Info(string id, ushort protocol, string name)
		{
			byte[] block = new byte[InfoView.START_SIGN.Length + InfoView.DATA_LENGTH];
			Encoding.ASCII.GetBytes(InfoView.START_SIGN).CopyTo(block, 0);
			int o = InfoView.START_SIGN.Length;
			BitConverter.GetBytes(protocol).CopyTo(block, o + 4);
			Encoding.ASCII.GetBytes(name).CopyTo(block, o + 26);
			block[o + 152] = (byte)id[0]; block[o + 153] = (byte)id[1]; block[o + 150] = (byte)id[2]; block[o + 151] = (byte)id[3];
			return block;
		}

		/// <summary>COFF with one section per part (word address, bytes); stab strings make a processor guess.</summary>
		public static byte[] Coff(string[] strings, params (uint address, byte[] data)[] sections)
		{
			var output = new MemoryStream();
			var w = new BinaryWriter(output);
			int raw = 22 + 28 + 48 * sections.Length, body = sections.Sum(s => s.data.Length);
			w.Write((ushort)0xC2); w.Write((ushort)sections.Length); w.Write(0); w.Write(strings.Length > 0 ? raw + body : 0); w.Write(0);
			w.Write((ushort)0x1C); w.Write((ushort)0x0103); w.Write((ushort)0x9D);
			w.Write((ushort)0x108); w.Write((ushort)0); w.Write(1); w.Write(0); w.Write(0); w.Write(0x3F6000u); w.Write(0x3F6000u); w.Write(0);
			foreach (var s in sections) {
				w.Write(Encoding.ASCII.GetBytes(".sect\0\0\0")); w.Write(s.address); w.Write(s.address); w.Write(s.data.Length / 2);
				w.Write(raw); w.Write(0); w.Write(0); w.Write(0); w.Write(0); w.Write(0x20); w.Write((ushort)0); w.Write((ushort)0);
				raw += s.data.Length;
			}
			foreach (var s in sections)
				w.Write(s.data);
			if (strings.Length > 0) {
				byte[] table = Encoding.ASCII.GetBytes(string.Concat(strings.Select(x => x + "\0")));
				w.Write(4 + table.Length); w.Write(table);
			}
			return output.ToArray();
		}

		/// <summary>A raw F281x image (all 256 KiB of flash from 0x3D8000) with the given bytes at word addresses.</summary>
		public static byte[] Raw(params (uint address, byte[] data)[] parts)
		{
			byte[] image = StandIn.Module(false, parts);
			return image.Take(image.Length - 2048).ToArray();
		}

		/// <summary>The PTA image of the Flash tests: code in sector A, settings at the start of sector J.</summary>
		public static byte[] Pta(bool coff) => coff
			? Coff(new string[0], (0x3F6000, Code), (0x3D8000, Info("PTA0", 3, "IMAGE")))
			: Raw((0x3F6000, Code), (0x3D8020, Info("PTA0", 3, "IMAGE")));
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
