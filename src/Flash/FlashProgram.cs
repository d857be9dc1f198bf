/*
 * Parses a flash image for one of two processor families into sections, works out which flash
 * sectors the image touches, and builds bootloader download buffers. The constructor takes either
 * a raw image or a COFF file, fills Sections and Length, and then fills SectorMask, SectorList and
 * SectorCount from the sector tables. FindInfo and CreateBootloader work on an already-parsed
 * instance. Sector addresses and lengths are counted in 16-bit words, while offsets and lengths
 * into Data are counted in bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selvinex.Common;

namespace Selvinex.Flash {
	public class FlashProgram {
		/// <summary>
		/// Rows are {start address, length in words}, ordered from the highest address down, so row
		/// 0 is sector 'A'. The last row is the lowest sector.
		/// </summary>
		private static readonly UInt32[,] flashF281X = new UInt32[,] {
			{ 0x003F6000, 0x2000 }, { 0x003F4000, 0x2000 }, { 0x003F0000, 0x4000 }, { 0x003EC000, 0x4000 },
			{ 0x003E8000, 0x4000 }, { 0x003E4000, 0x4000 }, { 0x003E0000, 0x4000 }, { 0x003DC000, 0x4000 },
			{ 0x003DA000, 0x2000 }, { 0x003D8000, 0x2000 }
		};
		private static readonly UInt32[,] flashF28035 = new UInt32[,] {
			{ 0x003F6000, 0x2000 }, { 0x003F4000, 0x2000 }, { 0x003F2000, 0x2000 }, { 0x003F0000, 0x2000 },
			{ 0x003EE000, 0x2000 }, { 0x003EC000, 0x2000 }, { 0x003EA000, 0x2000 }, { 0x003E8000, 0x2000 }
		};

		// data property
		private byte[] data;
		public byte[] Data { get { return data; } private set { data = value; } }

		// processor property
		private FlashProgramTargetProcessor processor;
		public FlashProgramTargetProcessor Processor { get { return processor; } private set { this.processor = value; } }

		// sections property
		private FlashProgramSection[] sections;
		public FlashProgramSection[] Sections { get { return sections; } private set { sections = value; } }

		// length property
		private Int32 length;
		public Int32 Length { get { return length; } private set { length = value; } }

		// entry point property
		private UInt32 entryPoint;
		public UInt32 EntryPoint { get { return entryPoint; } private set { this.entryPoint = value; } }

		// sector mask property
		private UInt32 sectorMask;
		public UInt32 SectorMask { get { return sectorMask; } private set { sectorMask = value; } }

		// sector list property
		private String sectorList;
		public String SectorList { get { return sectorList; } private set { this.sectorList = value; } }

		// sector count property
		private Int32 sectorCount;
		public Int32 SectorCount { get { return sectorCount; } private set { sectorCount = value; } }

		// coff format property
		public bool CoffFormat { get { return Sections[0].Offset != 0; } }

		/// <summary>
		/// The input array is cloned, so later changes by the caller do not reach Data.
		/// </summary>
		public FlashProgram(Byte[] data) {
			this.Data = (Byte[]) data.Clone();

			List<FlashProgramSection> sectionsList = new List<FlashProgramSection>();
			// A file that does not start with 0xC2 is read as a raw F281x image covering every
			// sector back to back.
			if (BitConverter.ToUInt16(Data, 0) != 0xC2) {
				this.Processor = FlashProgramTargetProcessor.F281x; // NOTE: not discriminable
				// Sectors are walked from the lowest address up, so each section's offset is the
				// running Length. For example, sector index 9 (0x3D8000, 0x2000 words) becomes
				// offset 0 with 0x4000 bytes. An image shorter than the sum of all sectors makes
				// BitConverter throw.
				for (Int32 i = GetSectorCount(Processor) - 1; i >= 0; i--) {
					Char sectorChar = GetSectorChar(i);
					sectionsList.Add(new FlashProgramSection(sectorChar.ToString(), GetSectorAddress(Processor, i), Length, ((Int32) GetSectorLength(Processor, i)) * 2));
					Length += sectionsList[sectionsList.Count - 1].Length; // add length of added section
				}
				Sections = sectionsList.ToArray();
				// The high word is read first, then the low word, and the combined value is
				// halved.
				EntryPoint = (UInt32) ((BitConverter.ToUInt16(Data, Length - 20) << 16) + BitConverter.ToUInt16(Data, Length - 18)) / 2; // NOTE: word * 2
			} else { // COFF header
				if (BitConverter.ToUInt16(Data, 16) != 0x1C) {
					throw new ErrorInfo(Localizer.GetString(FlashProgramErrorCode.NoEntryPoint));
				}
				if (BitConverter.ToUInt16(Data, 20) != 0x9D) {
					throw new ErrorInfo(Localizer.GetString(FlashProgramErrorCode.WrongTargetProcessor));
				}
				// The string table follows the symbol table, whose pointer is at byte 8 and whose
				// entry count is at byte 12, with 18 bytes per entry.
				Int32 stabsOffset = BitConverter.ToInt32(Data, 8) + BitConverter.ToInt32(Data, 12) * 18;
				for (UInt16 i = 0; i < BitConverter.ToUInt16(Data, 2); i++) {
					// Section headers are 48 bytes each, starting at byte 50. For i = 2, the size
					// is read at 162 and the file offset at 166. Size is in words, so it is
					// doubled.
					Int32 sectionLength = BitConverter.ToInt32(Data, i * 48 + 66) * 2; // length in bytes
					Int32 sectionOffset = BitConverter.ToInt32(Data, i * 48 + 70);
					if (sectionLength > 0) {
						if (sectionOffset > 0) {
							// Sections with any of the 0x13 flag bits set are skipped, as are
							// empty sections and sections with no file data.
							if ((BitConverter.ToUInt32(Data, i * 48 + 90) & 0x13) == 0) {
								UInt32 sectionAddress = BitConverter.ToUInt32(Data, i * 48 + 62);
								String sectionName = Strings.FromNullTerminated(Data, i * 48 + 50, 8);
								if (sectionName == String.Empty) {
									// A name field whose first bytes are zero holds an offset into
									// the string table at +54.
									sectionName = Strings.FromNullTerminated(Data, stabsOffset + BitConverter.ToInt32(Data, i * 48 + 54), 255);
								}
								sectionsList.Add(new FlashProgramSection(sectionName, sectionAddress, sectionOffset, sectionLength));
								Length += sectionLength;
							}
						}
					}
				}
				// A COFF file with no kept section is rejected here, so Sections is never empty
				// past this point.
				if (sectionsList.Count > 0) {
					Sections = sectionsList.ToArray();
				} else {
					throw new ErrorInfo(Localizer.GetString(FlashProgramErrorCode.NoFlashableData));
				}
				EntryPoint = BitConverter.ToUInt32(Data, 38);
				Processor = FlashProgramTargetProcessor.Unknown; // NOTE: even with complete stab information this isn't evaluable.
				// guess target processor by section addresses
				foreach (FlashProgramSection section in Sections) {
					// An address at or above the lowest F281x sector and below the lowest F28035
					// sector can only belong to F281x.
					if (section.Address >= flashF281X[flashF281X.GetLength(0) - 1, 0] && section.Address < flashF28035[flashF28035.GetLength(0) - 1, 0]) {
						Processor = FlashProgramTargetProcessor.F281x;
						break;
					}
				}
				if (Processor == FlashProgramTargetProcessor.Unknown) { // guess target processor by stab commentary
					String sign = String.Empty;
					BitConverter.ToInt32(Data, stabsOffset);
					// The string table starts with its total size. The strings after those four
					// bytes are split on zero bytes and checked for "F28035" before "F2812".
					for (Int32 i = 0; i < BitConverter.ToInt32(Data, stabsOffset) - 4; i++) {
						if (Data[i + stabsOffset + 4] == 0) {
							if (sign.Contains("F28035")) {
								Processor = FlashProgramTargetProcessor.F28035;
								break;
							}
							if (sign.Contains("F2812")) {
								Processor = FlashProgramTargetProcessor.F281x;
								break;
							}
							sign = String.Empty;
						} else {
							sign += (Char) Data[i + stabsOffset + 4];
						}
					}
				}
				if (Processor == FlashProgramTargetProcessor.Unknown) {
					throw new ErrorInfo(Localizer.GetString(FlashProgramErrorCode.UnknownTargetProcessor));
				}
			}
			// A sector is flagged when any section starts in it, ends in it, or spans it. For
			// example, a section at 0x3F5F00 of 0x400 bytes (0x200 words) ends at 0x3F6100, so it
			// flags sector 0 ('A', end inside) and sector 1 ('B', start inside). That gives mask
			// 0x3, list "AB" and count 2. SectorList stays null if no sector is hit.
			for (Int32 i = 0; i < GetSectorCount(Processor); i++) {
				Boolean requiresFlash = false;
				foreach (FlashProgramSection section in Sections) {
					UInt32 sectorAddress = GetSectorAddress(Processor, i);
					UInt32 sectorLength  = GetSectorLength(Processor, i);
					if (
						(
							// section start in sector
							(section.Address >= sectorAddress) && 
							(section.Address < (sectorAddress + sectorLength))
						) || (
							// section end in sector
							((section.Address + (UInt32) section.Length / 2) > sectorAddress) && 
							((section.Address + (UInt32) section.Length / 2) <= (sectorAddress + sectorLength))
						) || (
							// section covers sector
							(section.Address < sectorAddress) &&
							((section.Address + (UInt32) section.Length / 2) > (sectorAddress + sectorLength))
						)
					) {
						requiresFlash = true;
						break;
					}
				}
				if (requiresFlash) {
					SectorMask |= (UInt32) (1 << i);
					SectorList += GetSectorChar(i);
					SectorCount++;
				}
			}
		}

		// seeks the information structure within the program.
		// if it not exists, it returns null.
		public InfoView FindInfo() {
			// Returns the first found block that lies wholly inside one sector. A block found in a
			// section that crosses a sector boundary is passed over, and the search goes on with
			// the next section.
			foreach (FlashProgramSection section in this.Sections) {
				Int32 index;
				if (InfoView.FindOffset(this.Data, section.Offset, section.Length, out index)) {
					for (Int32 i = 0; i < GetSectorCount(this.Processor); i++) {
						UInt32 sectorAddress = GetSectorAddress(this.Processor, i);
						UInt32 sectorLength  = GetSectorLength(this.Processor, i);
						// The byte distance from the section start is halved to get a word
						// address. The block must fit within the same sector from its start to
						// DATA_LENGTH/2 words later.
						if ((section.Address + (index - section.Offset) / 2 >= sectorAddress) && ((section.Address + (index - section.Offset) / 2 + InfoView.DATA_LENGTH / 2) <= (sectorAddress + sectorLength))) {
							return new InfoView(this.Data, index, i);
						}
					}
				}
			}
			return null;
		}

		// loads a bootloader
		public static Byte[] CreateBootloader(FlashProgramTargetProcessor processor) {
			Type type = typeof(FlashProgram);
			MemoryStream resource = new MemoryStream(); // the constructor takes the image's bytes
			// The resource name is the class's full name with the class name swapped for
			// "Bootloader_<PROCESSOR>.out", so it sits in this class's namespace.
			Utils.FindResource(System.Reflection.Assembly.GetAssembly(type), type.FullName.Replace(type.Name, String.Format("Bootloader_{0}.out", processor.ToString().ToUpper()))).CopyTo(resource);
			FlashProgram boot = new FlashProgram(resource.ToArray());
			// create data
			Byte[] data = new Byte[boot.Length + boot.Sections.Length * 6 + 24]; // length + section count * 6 (1 word = 2 byte * 3 fields) + 24 (from setup())
			BinaryWriter bw = new BinaryWriter(new MemoryStream(data, true));
			bw.Write((UInt16) 0x08AAu);
			bw.Seek(16, SeekOrigin.Current);
			// Addresses are written high word first. For example, entry 0x003F7FF6 becomes
			// 0x7FF6003F, written as the bytes 3F 00 F6 7F.
			bw.Write((UInt32) ((boot.EntryPoint & 0xFFFF0000) >> 16 | (boot.EntryPoint & 0x0000FFFF) << 16));
			foreach (FlashProgramSection section in boot.Sections) {
				// Each section record holds a word count, the word-swapped address, and then the
				// section's raw bytes.
				bw.Write((UInt16) (section.Length / 2));
				bw.Write((UInt32) ((section.Address & 0xFFFF0000) >> 16 | (section.Address & 0x0000FFFF) << 16));
				bw.Write(Bytes.Extract(boot.Data, section.Offset, section.Length));
			}
			return data;
		}

		// get otp address
		public static UInt32 GetOtpAddress(FlashProgramTargetProcessor processor) {
			// All supported variants share one OTP address. Other values throw.
			switch (processor) {
				case FlashProgramTargetProcessor.F281X: return 0x3D7800;
				case FlashProgramTargetProcessor.F281x: return 0x3D7800;
				case FlashProgramTargetProcessor.F28035: return 0x3D7800;
				default: throw new NotImplementedException();
			}
		}

		// get sector property (by processor - other processors are not supported)
		public static UInt32 GetSectorAddress(FlashProgramTargetProcessor processor, Int32 sector) {
			// F281X and F281x both use the F281x table. An out-of-range sector index throws
			// IndexOutOfRangeException.
			switch (processor) {
				case FlashProgramTargetProcessor.F281X: return flashF281X[sector, 0];
				case FlashProgramTargetProcessor.F281x: return flashF281X[sector, 0];
				case FlashProgramTargetProcessor.F28035: return flashF28035[sector, 0];
				default: throw new NotImplementedException();
			}
		}
		public static UInt32 GetSectorLength(FlashProgramTargetProcessor processor, Int32 sector) {
			switch (processor) {
				case FlashProgramTargetProcessor.F281X: return flashF281X[sector, 1];
				case FlashProgramTargetProcessor.F281x: return flashF281X[sector, 1];
				case FlashProgramTargetProcessor.F28035: return flashF28035[sector, 1];
				default: throw new NotImplementedException();
			}
		}
		public static Int32 GetSectorCount(FlashProgramTargetProcessor processor) {
			switch (processor) {
				case FlashProgramTargetProcessor.F281X: return flashF281X.GetLength(0);
				case FlashProgramTargetProcessor.F281x: return flashF281X.GetLength(0);
				case FlashProgramTargetProcessor.F28035: return flashF28035.GetLength(0);
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// The result is in words: 0x20000 for F281x and 0x10000 for F28035.
		/// </summary>
		public static UInt32 GetFlashSize(FlashProgramTargetProcessor processor) {
			UInt32 flashSize = 0;
			for (Int32 i = 0; i < GetSectorCount(processor); i++) {
				flashSize += GetSectorLength(processor, i);
			}
			return flashSize;
		}

		// get sector char
		public static Char GetSectorChar(Int32 sector) {
			// Sector 0 maps to 'A' and sector 9 maps to 'J', matching the row order of the tables.
			return (Char) (((Byte) 'A') + sector);
		}
	}
}
