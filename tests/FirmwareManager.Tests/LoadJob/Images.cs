using System;
using System.IO;
using System.Linq;
using System.Text;
using Selvinex.Flash;

namespace FirmwareManager.Tests.LoadJob
{
	/// <summary>Small builders for the firmware images the program loads (a raw F281x image and a TI COFF file), and
	/// for the settings block the jobs read from a module.</summary>
	internal static class Images
	{
		private const FlashProgramTargetProcessor F281x = FlashProgramTargetProcessor.F281x;

		public static readonly byte[] Code = Enumerable.Range(0, 512).Select(i => (byte) i).ToArray();

		/// <summary>An info block: START_SIGN, then DATA_LENGTH bytes with the protocol version, the module name and the
		/// identifier (read from bytes 152, 153, 150, 151, so "PTA0" is stored as "A0PT").</summary>
		public static byte[] Info(string identifier, ushort protocol, string name = "")
		{
			var block = new byte[InfoView.START_SIGN.Length + InfoView.DATA_LENGTH];
			Encoding.ASCII.GetBytes(InfoView.START_SIGN).CopyTo(block, 0);
			int o = InfoView.START_SIGN.Length;
			BitConverter.GetBytes(protocol).CopyTo(block, o + 4);
			Encoding.ASCII.GetBytes(name).CopyTo(block, o + 26);
			Encoding.ASCII.GetBytes(identifier.Substring(2, 2) + identifier.Substring(0, 2)).CopyTo(block, o + 150);
			return block;
		}

		/// <summary>Raw F281x image: the whole flash in address order (erased 0xFF), info at the start of a sector,
		/// the entry point words 20 and 18 bytes before the end.</summary>
		public static byte[] Raw(byte[] info, int sector)
		{
			uint first = FlashProgram.GetSectorAddress(F281x, FlashProgram.GetSectorCount(F281x) - 1);
			var image = Enumerable.Repeat((byte) 0xFF, (int) FlashProgram.GetFlashSize(F281x) * 2).ToArray();
			info?.CopyTo(image, (int) (FlashProgram.GetSectorAddress(F281x, sector) - first) * 2);
			BitConverter.GetBytes((ushort) 0x007F).CopyTo(image, image.Length - 20);
			BitConverter.GetBytes((ushort) 0x1234).CopyTo(image, image.Length - 18);
			return image;
		}

		/// <summary>TI COFF (version 2, target 0x9D): file header, optional header with the entry point, 48-byte
		/// section headers (names over 8 characters in the string table), raw data, no symbols, string table.</summary>
		public static byte[] Coff(uint entry, string[] strings, params (string name, uint address, byte[] data, uint flags)[] sections)
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			var table = new MemoryStream();
			int offset = 50 + 48 * sections.Length;
			w.Write((ushort) 0xC2); w.Write((ushort) sections.Length); w.Write(0);
			w.Write(offset + sections.Sum(s => s.data.Length)); w.Write(0);
			w.Write((ushort) 0x1C); w.Write((ushort) 0); w.Write((ushort) 0x9D);
			w.Write((ushort) 0x108); w.Write((ushort) 0); w.Write(new byte[12]); w.Write(entry); w.Write(new byte[8]);
			foreach (var s in sections) {
				if (s.name.Length > 8) {
					w.Write(0); w.Write(4 + (int) table.Length);
					table.Write(Encoding.ASCII.GetBytes(s.name + "\0"), 0, s.name.Length + 1);
				} else {
					w.Write(Encoding.ASCII.GetBytes(s.name.PadRight(8, '\0')));
				}
				w.Write(s.address); w.Write(s.address); w.Write(s.data.Length / 2); w.Write(s.data.Length > 0 ? offset : 0);
				w.Write(new byte[16]); w.Write(s.flags); w.Write(0);
				offset += s.data.Length;
			}
			foreach (var s in sections) w.Write(s.data);
			foreach (var text in strings) table.Write(Encoding.ASCII.GetBytes(text + "\0"), 0, text.Length + 1);
			w.Write(4 + (int) table.Length); w.Write(table.ToArray());
			return stream.ToArray();
		}
	}
}
