using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selvinex;
using Selvinex.Common;
using Selvinex.Flash;


namespace Selvinex.SMP.Configuration
{
	class ModuleConfiguration
	{
		public const ushort FORMAT_VERSION = 0x64;

		List<ModuleParameter> parameters = new List<ModuleParameter>();

		public ConfigurationSpecification Specification { get; private set; }
		public UnitSystem UnitSystem { get; private set; }

		public ModuleConfiguration(ConfigurationSpecification specification)
		{
			this.Specification = specification;
			// AddParameter sets UnitSystem if the specification contains that descriptor;
			// otherwise a stand-alone one that is not in the list is created below.
			Array.ForEach(specification.Descriptors, i => this.AddParameter(i));
			if (this.UnitSystem == null)
				this.UnitSystem = new UnitSystem(new ParameterDescriptor(SmpAdiParamCode.UnitSystem, SmpDataType.DT_UINT8), this);
		}

		public void AddParameter(ParameterDescriptor descriptor)
		{
			if (descriptor.Code == SmpAdiParamCode.UnitSystem)
				this.parameters.Add(this.UnitSystem = new UnitSystem(descriptor, this));
			else if (descriptor.Code == GearRatio.PARAMETER_CODE_RATIO_1)
				this.parameters.Add(new GearRatio(descriptor, this));
			else if (descriptor.Code == GearRatio.PARAMETER_CODE_RATIO_2)
				this.parameters.Add(new GearRatio(descriptor, this));
			else
				this.parameters.Add(new ModuleParameter(descriptor, this));
		}

		public bool TryGetParameterByCode(SmpAdiParamCode code, out ModuleParameter parameter)
		{
			// Returns the first match only; duplicate codes after it are never reached.
			return (parameter = this.parameters.Find(i => i.Descriptor.Code == code)) != null;
		}

		public ModuleParameter GetParameterByCode(SmpAdiParamCode code)
		{
			return this.parameters.Find(i => i.Descriptor.Code == code);
		}

		public ModuleParameter[] GetParameters(bool writing)
		{
			ModuleParameter[] parameters = this.parameters.ToArray();
			if (writing)
				Array.Sort(parameters, this.CompareByWritingOrder);
			return parameters;
		}

		public ModuleParameter[] GetParameters()
		{
			return this.GetParameters(false);
		}

		public ModuleParameter FindParameter(Predicate<ModuleParameter> match)
		{
			return this.parameters.Find(match);
		}

		public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match, bool writing)
		{
			ModuleParameter[] parameters = this.parameters.FindAll(match).ToArray();
			if (writing)
				Array.Sort(parameters, this.CompareByWritingOrder);
			return parameters;
		}

		public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match)
		{
			return this.FindParameters(match, false);
		}

		public void ForEachParameter(Action<ModuleParameter> action)
		{
			this.parameters.ForEach(action);
		}

		// Reads data from the stream that may be in configuration-file format.
		public static string[][] ReadData(Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum)
		{
			// The whole stream is read at once and the position is reset, so the read does not
			// depend on where the stream was left.
			byte[] data = new byte[stream.Length];
			stream.Position = 0;
			stream.Read(data, 0, data.Length);

			// Header must always be present.
			header = (ModuleConfigurationFileHeader)Selvinex.Common.Bytes.ToStructure(data, typeof(ModuleConfigurationFileHeader));

			// Flash contents are optional.
			// After the header there might be further flash contents. This was the case for firmware V2.1.x.
			// V2.1.x included the fw v1.5.6 flash content for backwards compatibility, so we have to use
			// correct position of the 6SETTINGS struct.
			if (data.Length >= 229 && data[14] == 214)
				flash = new SixSettings(data, 15);
			else
				flash = null;

			// Line could look like
			//   0x2710, 0x0000000A ; SmpAdi_UnitResolution
			// Insert basis for firmware update that should be read first.
			List<string[]> entries = new List<string[]>();
			byte[][] lines = Selvinex.Common.Bytes.Split(data, new byte[] { 0x0D, 0x0A }, false);
			foreach (byte[] line in lines)
			{
				if (line.Length >= 2 && line[0] == 0x30 && line[1] == 0x78)
				{
					string text = Selvinex.Common.Strings.FromNullTerminated(line, 2, line.Length - 2).Trim();
					// A value may itself hold a comma or colon, which would spread it over several
					// fields; only the first two fields are used, as code and value.
					string[] entry = text.Split(new string[] { ",", ";", ":" }, StringSplitOptions.None);

					for (int i = 0; i < entry.Length; i++)
						entry[i] = entry[i].Trim();

					ushort value;
					// Entries whose code is not valid hex, or that have fewer than two fields, are
					// dropped without an error.
					if (entry.Length >= 2 && ushort.TryParse(entry[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
						if (value == (ushort)SmpAdiParamCode.SwType ||
							value == (ushort)SmpAdiParamCode.SwVersionOptionConnect || value == (ushort)SmpAdiParamCode.HwVersionOptionConnect)
							entries.Insert(0, entry);
						else
							entries.Add(entry);
				}
			}

			// Checksum is calculated over the whole content except the first 0x0C bytes of the header
			// [so that blank lines are counted too].
			checksum = 0;
			// Sums every byte after the first 0x0C bytes, line breaks included, into a uint that
			// wraps on overflow, so it matches the sum built in SaveParameters.
			for (int i = 0x0C; i < data.Length; i++)
				checksum += data[i];

			return entries.ToArray();
		}

		// Reads data from the file that may be in configuration-file format.
		public static string[][] ReadData(string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum)
		{
			using (Stream stream = File.OpenRead(file))
				return ModuleConfiguration.ReadData(stream, out header, out flash, out checksum);
		}

		// Loads parameters from the stream that may be in configuration-file format.
		public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum)
		{
			List<ModuleParameter> list = new List<ModuleParameter>();
			ModuleConfiguration configuration = new ModuleConfiguration(specification);

			foreach (string[] entry in ModuleConfiguration.ReadData(stream, out header, out flash, out checksum))
			{
				// Value can be empty if entry.Length equals 1:
				//   0x0000, ; SmpAdi_Invalid
				ModuleParameter parameter;
				// ushort.Parse throws on a malformed code; ReadData has already dropped such
				// entries, so this parse only sees valid hex.
				if (configuration.TryGetParameterByCode((SmpAdiParamCode)ushort.Parse(entry[0], NumberStyles.HexNumber), out parameter) &&
				    parameter.Descriptor.Code != SmpAdiParamCode.User) // Ignore user parameters in configuration-files.
				{
					// Prevent crash if empty value is given. This also can happen if only two columns
					// are given: "0x0000, , \t\t; SmpAdi_Invalid".
					if (!entry[1].Contains("#"))
						try
						{
							// Not been able to fix the problem of unselectable radio buttons, so this is a workaround.
							// Because SerialOptionConnect is defined as a unsigned integer but interpreted as a boolean,
							// 0xFFFFFFFF must be set as value in order to be able to select the "connect" option.
							// But the file does not contain such a high value.
							if (parameter.Descriptor.Code == SmpAdiParamCode.SerialOptionConnect && entry[1].Contains("Connect optional"))
								parameter.NumericValue = 4294967295d;
							else if (parameter.Descriptor.Type == SmpDataType.DT_UINT64 || parameter.Descriptor.Type == SmpDataType.DT_INT64)
								parameter.Data = BitConverter.GetBytes(ulong.Parse(entry[1].Substring(2), System.Globalization.NumberStyles.HexNumber));
							else if (parameter.IsNumeric && parameter.Descriptor.Type != SmpDataType.DT_BOOL)
								parameter.NumericValue = double.Parse(entry[1], System.Globalization.CultureInfo.InvariantCulture);
							else
								parameter.TextValue = entry[1];
						}
						catch { continue; }

					// The raw split entry is kept so callers can still see fields that were not
					// parsed.
					parameter.Tag = entry;
					list.Add(parameter);
				}
			}

			return list.ToArray();
		}

		// Loads parameters from the stream that may be in configuration-file format.
		public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream)
		{
			SixSettings flash; uint checksum; ModuleConfigurationFileHeader header;
			return ModuleConfiguration.LoadParameters(specification, stream, out header, out flash, out checksum);
		}

		// Loads parameters from the file that may be in configuration-file format.
		public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum)
		{
			using (Stream stream = File.OpenRead(file))
				return ModuleConfiguration.LoadParameters(specification, stream, out header, out flash, out checksum);
		}

		// Loads parameters from the file that may be in configuration-file format.
		public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file)
		{
			SixSettings flash; uint checksum; ModuleConfigurationFileHeader header;
			return ModuleConfiguration.LoadParameters(specification, file, out header, out flash, out checksum);
		}

		// Saves parameters to the file in configuration-file format. The calculated checksum considers
		// header, serial number (optional) and parameters. If serial number is 0, it will not be considered.
		public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password, uint serial)
		{
			ModuleConfigurationFileHeader header = new ModuleConfigurationFileHeader();

			// Written as little-endian, 0x0A0D comes out as the bytes 0x0D 0x0A, the CR LF line
			// break that ReadData splits on.
			ushort gsdType = 0x0A0D;
			byte[] data = BitConverter.GetBytes(gsdType);

			// First bit must be set
			ushort swType = (ushort)(0x02 | ((byte)firmware << 8));
			if (!string.IsNullOrWhiteSpace(password))
			{
				// Remove deprecated free bit .. firmware expects it to be zero
				ushort hwVersion = (hardware / 10 % 2 == 0x01 ? (ushort)(hardware - 10) : hardware);
				byte[] version = Bytes.Combine(
					BitConverter.GetBytes(swType), // intel endianness
					BitConverter.GetBytes((ushort)ModuleConfiguration.FORMAT_VERSION),
					BitConverter.GetBytes(hwVersion),
					Bytes.SwapPairs(BitConverter.GetBytes(swType)), // motorola endianness
					Bytes.SwapPairs(BitConverter.GetBytes((ushort)ModuleConfiguration.FORMAT_VERSION)),
					Bytes.SwapPairs(BitConverter.GetBytes(hwVersion))
				);

				// With no serial, the key material is padded with the software type and format
				// version instead of the serial.
				version = (serial == 0x00) ? Bytes.Combine(version, BitConverter.GetBytes(swType), BitConverter.GetBytes((ushort)ModuleConfiguration.FORMAT_VERSION))
				                           : Bytes.Combine(version, BitConverter.GetBytes(serial));
			
				// The password is written into a 16-byte buffer; whatever ToNullTerminated does
				// with a longer password is not handled here.
				byte[] key = new byte[Aes16.DATA_LENGTH]; // key must have a size of 128 bit
				Selvinex.Common.Strings.ToNullTerminated(password, key);

				// The encrypted block is raw binary data put straight after the Crypt line text,
				// before its line break.
				data = Bytes.Combine(
					data,
					System.Text.Encoding.ASCII.GetBytes(string.Format("0x{0:X4}, 0x00000023 ; SmpAdi_Invalid", (ushort)SmpAdiParamCode.Crypt)),
					(new Aes16(version)).Encrypt(key),
					BitConverter.GetBytes(gsdType)
				);
			}

			foreach (ModuleParameter parameter in parameters)
				if (parameter.Descriptor.Code != SmpAdiParamCode.User) // Ignore user parameters in configuration-files.
				{
					string value;
					// Invalid parameters are still written, with an empty value, so their codes
					// stay in the file.
					if (!parameter.IsValid)
						value = string.Empty;
					else if (parameter.Descriptor.Type == SmpDataType.DT_BOOL)
						value = (parameter.NumericValue != 0).ToString().ToLower();
					else if (parameter.IsNumeric)
						value = parameter.NumericValue.ToString("0.##########", System.Globalization.CultureInfo.InvariantCulture);
					else
						value = parameter.TextValue;

					data = Bytes.Combine(
						data,
						System.Text.Encoding.ASCII.GetBytes(string.Format("0x{0:X4}, {1} ; {2}", (ushort)parameter.Descriptor.Code, value, parameter.Descriptor.Code.ToString())),
				            BitConverter.GetBytes(gsdType)
					);
				}

			// The header is filled in only after all the data is built, because its checksum
			// covers that data.
			header.FileType = ModuleConfigurationFileType.SetConfig;
			header.FirmwareType = firmware;
			header.FormatVersion = ModuleConfiguration.FORMAT_VERSION;
			header.SoftwareVersion = software;
			header.HardwareVersion = hardware;
			header.Checksum = 0;

			// 0x0C = HW Version, Format Version, and checksum itself are not considered; \r\n = columns are also considered (0x0D\0x0A)
			Array.ForEach(data, i => header.Checksum += i);

			File.WriteAllBytes(file, Bytes.Combine(Selvinex.Common.Bytes.FromStructure(header), data));
		}

		// Saves parameters to the file in configuration-file format. The calculated checksum considers
		// header, serial number (optional) and parameters. If serial number is 0, it will not be considered.
		public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password)
		{
			ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, password, 0);
		}

		// Saves parameters to the file in configuration-file format. The firmware version must also
		// be contained in the specified parameters.
		public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware)
		{
			ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, null);
		}

		// Saves parameters to the file in configuration-file format. The firmware version must also
		// be contained in the specified parameters.
		public static void SaveParameters(string file, ModuleParameter[] parameters)
		{
			// All three parameters must be in the array; a missing one gives null and makes the
			// call below throw.
			ModuleParameter ParameterSwType = Array.Find(parameters, i => i.Descriptor.Code == SmpAdiParamCode.SwType);
			ModuleParameter ParameterSwVersionOptionConnect = Array.Find(parameters, i => i.Descriptor.Code == SmpAdiParamCode.SwVersionOptionConnect);
			ModuleParameter ParameterHwVersionOptionConnect = Array.Find(parameters, i => i.Descriptor.Code == SmpAdiParamCode.HwVersionOptionConnect);
			ModuleConfiguration.SaveParameters(file, parameters, (SmpSwType)(byte)ParameterSwType.NumericValue, (ushort)ParameterSwVersionOptionConnect.NumericValue, (ushort)ParameterHwVersionOptionConnect.NumericValue);
		}

		// Reads parameters from the stream and changes the values of the available parameters.
		// Returns number of changed parameters.
		public int AcceptParameterValues(Stream stream)
		{
			ModuleParameter[] parameters = ModuleConfiguration.LoadParameters(this.Specification, stream);
			// Every loaded parameter came from the same specification, so the lookup here is
			// expected to find it.
			Array.ForEach(parameters, i => this.GetParameterByCode(i.Descriptor.Code).Data = i.Data);
			return parameters.Length;
		}

		// Reads parameters from the file and changes the values of the available parameters.
		// Returns number of changed parameters.
		public int AcceptParameterValues(string file)
		{
			using (Stream stream = File.OpenRead(file))
				return this.AcceptParameterValues(stream);
		}

		public int CompareByWritingOrder(ModuleParameter parameter1, ModuleParameter parameter2)
		{
			// Index -1 means the code is not in that list.
			int i1 = Array.FindIndex(this.Specification.WritingOrderStart, i => i == parameter1.Descriptor.Code);
			int i2 = Array.FindIndex(this.Specification.WritingOrderStart, i => i == parameter2.Descriptor.Code);
			int i3 = Array.FindIndex(this.Specification.WritingOrderEnd, i => i == parameter1.Descriptor.Code);
			int i4 = Array.FindIndex(this.Specification.WritingOrderEnd, i => i == parameter2.Descriptor.Code);
			if (i1 >= 0 && i2 >= 0)			// first parameter and second parameter in start list?
				return i1.CompareTo(i2);	// order according to that list
			if (i3 >= 0 && i4 >= 0)			// first parameter and second parameter in end list?
				return i3.CompareTo(i4);	// order according to that list
			// A code in the start list sorts before anything not in it, and a code in the end list
			// sorts after anything not in it.
			if (i1 >= 0 || i4 >= 0)			// first parameter in start list or second parameter in end list?
				return -1;					// second parameter not in list or not at beginning of list?
			if (i2 >= 0 || i3 >= 0)			// second parameter in start list or first parameter in end list?
				return 1;					// first parameter not in list or not at beginning of list?
			// Codes in neither list are ordered by numeric code.
			return parameter1.Descriptor.Code.CompareTo(parameter2.Descriptor.Code);
		}
	}
}
