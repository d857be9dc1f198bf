/*
 * Each test builds a firmware image in memory with Images, loads it into FlashProgram and checks
 * what the parse yields: processor, entry point, sectors, info block and the settings layout
 * picked by identifier and protocol. One test writes edits through PtaSettings, saves program.Data
 * to a file and reloads it. Others overwrite one header byte to get a particular load error, and
 * the last checks when TextEdit enables its accept button.
 */
using System;
using System.IO;
using System.Linq;
using FirmwareManager;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.SMP;
using Xunit;

namespace FirmwareManager.Tests.LoadJob
{
	/// <summary>Load, view, edit and save a firmware image through the classes MainForm joins.</summary>
	public class LoadJobTests
	{
		/// <summary>
		/// Zeroed section data of the given number of 16-bit words, so 0x2000 words are 16384
		/// bytes.
		/// </summary>
		private static byte[] Words(int words) => new byte[words * 2];

		[Fact]
		public void LoadEditSaveLoadKeepsTheEditedSettings()
		{
			// as MainForm: Load reads the file into a FlashProgram and finds its info, Edit writes through the
			// settings, Save writes program.Data
			var file = Path.GetTempFileName();
			try {
				// Raw F281x image with a PTA0 protocol 3 info block at the start of sector index
				// 2.
				File.WriteAllBytes(file, Images.Raw(Images.Info("PTA0", 3), 2));
				var program = new FlashProgram(File.ReadAllBytes(file));
				// The cast holds because PTA0 with protocol 3 selects PtaSettings, as
				// EachLayoutIsChosenByItsIdentifierAndProtocol checks.
				var pta = (PtaSettings) program.FindInfo().FirmwareParameters;
				pta.ModuleName = "EDITED";
				pta.OrderNumber = 98765;
				pta.CommunicationMode = SmpCommModeType.COMM_MODE_LIN_AND_J1939;
				pta.PasswordRoot = "root12";
				// Only program.Data is saved, so the reload below passes only if the setters above
				// changed that array.
				File.WriteAllBytes(file, program.Data);

				var again = (PtaSettings) new FlashProgram(File.ReadAllBytes(file)).FindInfo().FirmwareParameters;
				Assert.Equal(("EDITED", 98765u, SmpCommModeType.COMM_MODE_LIN_AND_J1939, "root12"),
					(again.ModuleName, again.OrderNumber, again.CommunicationMode, again.PasswordRoot));
			}
			finally {
				File.Delete(file);
			}
		}

		private static byte[] Image(string kind)
		{
			switch (kind) {
				// A raw image with no info block spans the whole flash: all ten sectors, mask
				// 0x3FF.
				case "raw": return Images.Raw(null, 0);
				// F281x by a section address below the F28035 flash; a NOLOAD section and an empty .bss are left out
				case "coff-address": return Images.Coff(0x3D8010, new string[0], (".text", 0x3D8000, Images.Code, 0x20),
					("infoview_section", 0x3E8000, Images.Info("PTA0", 3), 0x40), ("noload", 0x3F6000, Images.Code, 0x02), (".bss", 0x8000, new byte[0], 0x80));
				// F28035 by the string table
				default: return Images.Coff(0x3F0010, new[] { "TMS320F28035" }, (".text", 0x3F0000, Images.Code, 0x20));
			}
		}

		/// <summary>
		/// In the coff-address row only .text and the info section count: 512 code bytes plus the
		/// info section's bytes, and mask 0x210 sets bits 4 and 9, which are sectors E and J.
		/// </summary>
		[Theory]
		[InlineData("raw", false, FlashProgramTargetProcessor.F281x, 0x40000, 0x3F891Au, "ABCDEFGHIJ", 0x3FFu)]
		[InlineData("coff-address", true, FlashProgramTargetProcessor.F281x, 512 + 232, 0x3D8010u, "EJ", 0x210u)]
		[InlineData("coff-stab", true, FlashProgramTargetProcessor.F28035, 512, 0x3F0010u, "D", 0x8u)]
		public void RawAndCoffImagesAreParsed(string kind, bool coff, FlashProgramTargetProcessor processor, int length, uint entry, string sectors, uint mask)
		{
			var program = new FlashProgram(Image(kind));
			Assert.Equal((coff, processor, length, entry, sectors, mask),
				(program.CoffFormat, program.Processor, program.Length, program.EntryPoint, program.SectorList, program.SectorMask));
		}

		[Theory]
		[InlineData(0x3D8000u, 0x2000, "J")]    // fills J exactly, ends on I's first word
		[InlineData(0x3D9000u, 0x6000, "HIJ")]  // starts in J, covers I, ends in H
		public void SectorsAreThoseASectionTouches(uint address, int words, string sectors)
		{
			var program = new FlashProgram(Images.Coff(address, new[] { "F2812" }, (".text", address, Words(words), 0)));
			Assert.Equal(sectors, program.SectorList);
			// The mask sets bit (letter - 'A') for each listed sector, so "HIJ" gives 0x80 + 0x100
			// + 0x200 = 0x380.
			Assert.Equal(sectors.Sum(c => 1 << (c - 'A')), (int) program.SectorMask);
		}

		[Theory]
		[InlineData(16, 0x1E, FlashProgramErrorCode.NoEntryPoint)]          // optional header size
		[InlineData(20, 0x9C, FlashProgramErrorCode.WrongTargetProcessor)]  // target id
		[InlineData(90, 0x10, FlashProgramErrorCode.NoFlashableData)]       // the only section is a COPY section
		[InlineData(0, 0xC2, FlashProgramErrorCode.UnknownTargetProcessor)] // unchanged: F28035 address, no processor string
		public void ABadCoffImageGivesItsError(int at, byte value, object error)
		{
			// One .text section at 0x3F0000 and no processor string in the string table, so the
			// unchanged image has no known processor.
			var image = Images.Coff(0x3F0000, new string[0], (".text", 0x3F0000, Images.Code, 0));
			// Offsets in the built file: 16 is the optional header size (0x1C), 20 the target id
			// (0x9D), and 90 = 50 + 40 is the low byte of the first section header's flags.
			image[at] = value;
			// The message is matched against the localized text of the error code.
			Assert.Equal(Localizer.GetString((Enum) error), Assert.Throws<ErrorInfo>(() => new FlashProgram(image)).Message);
		}

		[Theory]
		[InlineData("sector J", 9)]                 // the last sector
		[InlineData("inside sector D", 3)]          // at 0x3EE800, not at the sector's start
		[InlineData("cut short at the end", -1)]
		[InlineData("outside the sections", -1)]
		public void TheInfoBlockIsFoundInTheSections(string place, int sector)
		{
			byte[] info = Images.Info("PTA0", 3), image;
			switch (place) {
				case "sector J": image = Images.Raw(info, 9); break;
				// Byte offset (0x3EE800 - 0x3D8000) * 2 = 0x2D000, inside sector D but not at its
				// start.
				case "inside sector D": image = Images.Raw(null, 0); info.CopyTo(image, (0x3EE800 - 0x3D8000) * 2); break;
				// The info section keeps only its first 100 bytes, so the start sign is there but
				// the block runs past the section's end.
				case "cut short at the end": image = Images.Coff(0x3D8000, new string[0], (".text", 0x3D8000, Images.Code, 0), ("info", 0x3E8000, info.Take(100).ToArray(), 0)); break;
				// The start sign appears only in the string table, which holds no loadable data.
				default: image = Images.Coff(0x3D8000, new[] { new string('x', 10) + InfoView.START_SIGN + new string('x', 300) }, (".text", 0x3D8000, Images.Code, 0)); break;
			}
			var found = new FlashProgram(image).FindInfo();
			// -1 stands for no block found.
			Assert.Equal(sector, found?.SectorIndex ?? -1);
			if (found != null) {
				Assert.Equal(("PTA0", (ushort) 3), (found.FirmwareIdentifier, found.ProtocolVersion));
			}
		}

		[Theory]
		[InlineData("PTA0", 3, typeof(PtaSettings))]
		[InlineData("PTA0", 4, typeof(SixSettings))]
		[InlineData("EVA0", 1, typeof(EamvSettings))]
		[InlineData("SDF0", 1, typeof(DdfiSettings))]
		public void EachLayoutIsChosenByItsIdentifierAndProtocol(string identifier, ushort protocol, Type layout)
		{
			var program = new FlashProgram(Images.Raw(Images.Info(identifier, protocol), 0));
			Assert.IsType(layout, program.FindInfo().FirmwareParameters);
		}

		[Fact]
		public void AnUnknownIdentifierIsNotSupported()
		{
			var program = new FlashProgram(Images.Raw(Images.Info("XYZ0", 1), 0));
			// Loading succeeds; the unsupported identifier fails only when FindInfo picks a
			// settings layout.
			Assert.Equal(Localizer.GetString(InfoViewErrorCode.NotSupported, "XYZ0"), Assert.Throws<ErrorInfo>(() => program.FindInfo()).Message);
		}

		[Theory]
		[InlineData(TextEditInputType.String4, "", true)]
		[InlineData(TextEditInputType.String4, "ABCDE", false)]
		[InlineData(TextEditInputType.NonEmptyString8, " ", false)]
		[InlineData(TextEditInputType.NonEmptyString8, "12345678", true)]
		[InlineData(TextEditInputType.NonEmptyString8, "123456789", false)]
		[InlineData(TextEditInputType.NonEmptyString14, "abcdefghijklmnop", false)]
		[InlineData(TextEditInputType.NonEmptyPassword14, "abcdefghijklmn", true)]
		[InlineData(TextEditInputType.ValueByte, "256", false)]
		[InlineData(TextEditInputType.ValueUInt16, "65535", true)]
		[InlineData(TextEditInputType.ValueUInt32, "-1", false)]
		[InlineData(TextEditInputType.ValueFloat, "4.7x", false)]
		[InlineData(TextEditInputType.HexValueUInt16, "0x02B0", true)]
		[InlineData(TextEditInputType.HexValueUInt16, "02B0", false)]
		public void AcceptIsEnabledOnlyForAValidEntry(TextEditInputType type, string input, bool enabled)
		{
			using (var dialog = new TextEdit("Edit setting", "Setting", input, type)) {
				// The button is checked right after construction, with the input given as the
				// dialog's starting text.
				Assert.Equal(enabled, dialog.Controls.Find("selvinexButtonAccept", true)[0].Enabled);
			}
		}
	}
}
