/*
 * Holds one module's parameter set, built from a specification's descriptors, and moves values
 * between that set and a line-based configuration file. The constructor turns each descriptor into
 * a parameter object, with dedicated classes for the unit system and the two gear ratios. Lookups,
 * filters and sorting by the specification's writing order all work over that one list. Loading
 * runs ReadData, then LoadParameters on a fresh configuration, then AcceptParameterValues, which
 * copies the values into this instance. SaveParameters writes a header, an optional encrypted
 * password line and one text line per parameter, with a byte-sum checksum over the body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.SMP.Configuration;

namespace Selvinex.SMP {
    class ModuleConfiguration {
        /// <summary>
        /// Written into each saved header and mixed into the password key, so changing it changes
        /// the key that saved files derive.
        /// </summary>
        public const ushort FORMAT_VERSION = 100;

        /// <summary>
        /// Kept in descriptor order; lookups return the first entry with a matching code, so a
        /// repeated code shadows its later copies.
        /// </summary>
        List<ModuleParameter> parameters = new List<ModuleParameter>();

        ConfigurationSpecification specification;

        /// <summary>
        /// Non-null after construction; it may be an object that is not in the parameters list.
        /// </summary>
        UnitSystem unitSystem;

        public ModuleConfiguration(ConfigurationSpecification specification) {
            this.Specification = specification;
            Array.ForEach(specification.Descriptors, delegate(ParameterDescriptor i) { this.AddParameter(i); });
            if (this.UnitSystem == null) {
                this.UnitSystem = new UnitSystem(new ParameterDescriptor(SmpAdiParamCode.UnitSystem, SmpDataType.DT_UINT8), this);
            }
        }

        public ConfigurationSpecification Specification {
            get {
                return this.specification;
            }
            private set {
                this.specification = value;
            }
        }

        public UnitSystem UnitSystem {
            get {
                return this.unitSystem;
            }
            private set {
                this.unitSystem = value;
            }
        }

        /// <summary>
        /// Every new parameter receives this configuration as its owner. A unit-system descriptor
        /// also replaces the UnitSystem property, and both ratio codes become GearRatio objects.
        /// </summary>
        public void AddParameter(ParameterDescriptor descriptor) {
            if (descriptor.Code == SmpAdiParamCode.UnitSystem) {
                UnitSystem parameter = new UnitSystem(descriptor, this);
                this.UnitSystem = parameter;
                this.parameters.Add(parameter);
            } else if (descriptor.Code == SmpAdiParamCode.Ratio0) {
                this.parameters.Add(new GearRatio(descriptor, this));
            } else if (descriptor.Code == SmpAdiParamCode.Ratio1) {
                this.parameters.Add(new GearRatio(descriptor, this));
            } else {
                this.parameters.Add(new ModuleParameter(descriptor, this));
            }
        }

        public bool TryGetParameterByCode(SmpAdiParamCode code, out ModuleParameter parameter) {
            parameter = this.parameters.Find(delegate(ModuleParameter i) { return i.Descriptor.Code == code; });
            return parameter != null;
        }

        public ModuleParameter GetParameterByCode(SmpAdiParamCode code) {
            return this.parameters.Find(delegate(ModuleParameter i) { return i.Descriptor.Code == code; });
        }

        /// <summary>
        /// Always returns a new array, so callers may reorder it without touching the internal
        /// list. Array.Sort is not stable, so parameters the comparer ranks equal may come out in
        /// any order.
        /// </summary>
        public ModuleParameter[] GetParameters(bool writing) {
            ModuleParameter[] result = this.parameters.ToArray();
            if (writing) {
                Array.Sort(result, this.CompareByWritingOrder);
            }
            return result;
        }

        public ModuleParameter[] GetParameters() {
            return this.GetParameters(false);
        }

        public ModuleParameter FindParameter(Predicate<ModuleParameter> match) {
            return this.parameters.Find(match);
        }

        public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match, bool writing) {
            ModuleParameter[] result = this.parameters.FindAll(match).ToArray();
            if (writing) {
                Array.Sort(result, this.CompareByWritingOrder);
            }
            return result;
        }

        public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match) {
            return this.FindParameters(match, false);
        }

        public void ForEachParameter(Action<ModuleParameter> action) {
            this.parameters.ForEach(action);
        }

        /// <summary>
        /// Reads the whole stream into memory and returns the [code, value, ...] fields of each
        /// recognised line, plus the header, an optional SixSettings block and a byte checksum.
        /// </summary>
        public static string[][] ReadData(Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            byte[] data = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(data, 0, data.Length);
            header = (ModuleConfigurationFileHeader)Bytes.ToStructure(data, typeof(ModuleConfigurationFileHeader));
            // The settings block is decoded from offset 15 only when the data is at least 229
            // bytes long and byte 14 holds the marker value; otherwise flash is null.
            flash = (data.Length >= 229 && data[14] == 214) ? new SixSettings(data, 15) : null;
            List<string[]> entries = new List<string[]>();
            byte[] separator = new byte[] { 13, 10 };
            foreach (byte[] line in Bytes.Split(data, separator, false)) {
                // Only lines that begin with the two-byte prefix checked here are parsed. The
                // header, the password line's binary part and any other text fail this test or the
                // code parse below.
                if (line.Length >= 2 && line[0] == 48 && line[1] == 120) {
                    string text = Strings.FromNullTerminated(line, 2, (line.Length - 2)).Trim();
                    // For a body "1A  5  \t  nick" the split gives ["1A", "5", "", "", "nick"], so
                    // entry[1] is the value. A value that itself contains two spaces or a tab is
                    // cut at that point.
                    string[] entry = text.Split(new string[] { "  ", "\t", "  " }, StringSplitOptions.None);
                    int i;
                    for (i = 0; i < entry.Length; i++) {
                        entry[i] = entry[i].Trim();
                    }
                    ushort code;
                    // Lines with fewer than two fields, or whose first field is not a hex ushort,
                    // are dropped without error. LoadParameters relies on this when it indexes
                    // entry[1] and parses entry[0] again.
                    if (entry.Length >= 2 && ushort.TryParse(entry[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code)) {
                        // The software type and the two version entries are moved to the front.
                        // Because each goes to index 0, they end up in reverse file order, for
                        // example SwType, SwVer, HwVer becomes HwVer, SwVer, SwType.
                        if (code == (ushort)SmpAdiParamCode.SwType || code == (ushort)SmpAdiParamCode.SwVersionOptionConnect || code == (ushort)SmpAdiParamCode.HwVersionOptionConnect) {
                            entries.Insert(0, entry);
                        } else {
                            entries.Add(entry);
                        }
                    }
                }
            }
            checksum = 0;
            // Sums every byte from offset 12 to the end into a uint. The sum wraps silently if it
            // overflows.
            for (int i = 12; i < data.Length; i++) {
                checksum += data[i];
            }
            return entries.ToArray();
        }

        public static string[][] ReadData(string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            using (Stream stream = File.OpenRead(file)) {
                return ReadData(stream, out header, out flash, out checksum);
            }
        }

        /// <summary>
        /// Builds a fresh configuration from the specification and returns only the parameters
        /// found in the file, each tagged with its raw fields. The User code is never loaded.
        /// </summary>
        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            List<ModuleParameter> list = new List<ModuleParameter>();
            ModuleConfiguration configuration = new ModuleConfiguration(specification);
            foreach (string[] entry in ReadData(stream, out header, out flash, out checksum)) {
                ModuleParameter parameter;
                if (configuration.TryGetParameterByCode((SmpAdiParamCode)ushort.Parse(entry[0], NumberStyles.HexNumber), out parameter) && parameter.Descriptor.Code != SmpAdiParamCode.User) {
                    // A blocked entry keeps the parameter's default value but is still tagged and
                    // returned.
                    if (!entry[1].Contains("BLOCKED_BY_USER")) {
                        try {
                            // The RANDOM_QUALITY marker for the serial maps to uint.MaxValue
                            // instead of a parsed number.
                            if (parameter.Descriptor.Code == SmpAdiParamCode.SerialOptionConnect && entry[1].Contains("RANDOM_QUALITY")) {
                                parameter.NumericValue = uint.MaxValue;
                            } else if (parameter.Descriptor.Type == SmpDataType.DT_UINT64 || parameter.Descriptor.Type == SmpDataType.DT_INT64) {
                                // 64-bit values are read as hex after dropping the first two
                                // characters, then stored as BitConverter bytes in host byte
                                // order.
                                parameter.Data = BitConverter.GetBytes(ulong.Parse(entry[1].Substring(2), NumberStyles.HexNumber));
                            } else if (parameter.IsNumeric && parameter.Descriptor.Type != SmpDataType.DT_BOOL) {
                                // Booleans skip this branch and go to TextValue, so the "true" or
                                // "false" text written by SaveParameters is handed to the
                                // parameter as text.
                                parameter.NumericValue = double.Parse(entry[1], CultureInfo.InvariantCulture);
                            } else {
                                parameter.TextValue = entry[1];
                            }
                        } catch {
                            // Any parse or setter failure leaves that parameter out of the result
                            // entirely, so a malformed value is never returned with a default in
                            // its place.
                            continue;
                        }
                    }
                    parameter.Tag = entry;
                    list.Add(parameter);
                }
            }
            return list.ToArray();
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream) {
            ModuleConfigurationFileHeader header;
            SixSettings flash;
            uint checksum;
            return ModuleConfiguration.LoadParameters(specification, stream, out header, out flash, out checksum);
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            using (Stream stream = File.OpenRead(file)) {
                return LoadParameters(specification, stream, out header, out flash, out checksum);
            }
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file) {
            ModuleConfigurationFileHeader header;
            SixSettings flash;
            uint checksum;
            return ModuleConfiguration.LoadParameters(specification, file, out header, out flash, out checksum);
        }

        /// <summary>
        /// Writes the header, then an optional password line, then one line per parameter in the
        /// order of the array passed in. Pass GetParameters(true) to get the specification's
        /// writing order.
        /// </summary>
        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password, uint serial) {
            ushort lineBreak = 2573;
            byte[] content = BitConverter.GetBytes(lineBreak);
            // The firmware type goes in the high byte and 2 in the low byte; for example, firmware
            // 5 gives 0x0502.
            ushort type = (ushort)(2 | (((byte)firmware) << 8));
            if (!string.IsNullOrWhiteSpace(password)) {
                // Hardware versions 110 to 119 and 130 to 139 are keyed as ten lower, for example
                // 115 becomes 105. Other versions, such as 120, stay unchanged.
                ushort keyHardware = (Utils.IsInRange(hardware, 110, 119) || Utils.IsInRange(hardware, 130, 139)) ? (ushort)(hardware - 10) : hardware;
                // Key material is type, FORMAT_VERSION and the adjusted hardware version, each
                // little-endian, then the same three with their byte pairs swapped.
                byte[] key = Bytes.Combine(new byte[][] { BitConverter.GetBytes(type), BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION), BitConverter.GetBytes(keyHardware), Bytes.SwapPairs(BitConverter.GetBytes(type)), Bytes.SwapPairs(BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION)), Bytes.SwapPairs(BitConverter.GetBytes(keyHardware)) });
                // With no serial number, type and FORMAT_VERSION are appended again in its place.
                // Either way the key grows by four more bytes.
                if (serial == 0) {
                    key = Bytes.Combine(new byte[][] { key, BitConverter.GetBytes(type), BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION) });
                } else {
                    key = Bytes.Combine(new byte[][] { key, BitConverter.GetBytes(serial) });
                }
                // The password is stored null-terminated in one cipher block of Aes16.DATA_LENGTH
                // bytes and encrypted with the derived key.
                byte[] block = new byte[Aes16.DATA_LENGTH];
                Strings.ToNullTerminated(password, block);
                content = Bytes.Combine(new byte[][] { content, Encoding.ASCII.GetBytes(string.Format("0x{0:X}", (ushort)0x7DDA)), new Aes16(key).Encrypt(block), BitConverter.GetBytes(lineBreak) });
            }
            foreach (ModuleParameter parameter in parameters) {
                if (parameter.Descriptor.Code != SmpAdiParamCode.User) {
                    string value;
                    // An invalid parameter is still written, but with an empty value.
                    // LoadParameters later drops that line for numeric types, because the empty
                    // string fails to parse.
                    if (!parameter.IsValid) {
                        value = string.Empty;
                    } else if (parameter.Descriptor.Type == SmpDataType.DT_BOOL) {
                        bool flag = !(parameter.NumericValue == 0);
                        value = flag.ToString().ToLower();
                    } else if (parameter.IsNumeric) {
                        double number = parameter.NumericValue;
                        value = number.ToString("R", CultureInfo.InvariantCulture);
                    } else if (parameter.Descriptor.Type == SmpDataType.DT_BINARY) {
                        // Binary data is written as hyphen-separated hex pairs, for example
                        // "0A-1B".
                        value = BitConverter.ToString(parameter.Data);
                    } else {
                        value = parameter.TextValue;
                    }
                    // "0x", code, two spaces, value, then the nickname behind a tab: the layout ReadData splits.
                    content = Bytes.Combine(new byte[][] { content, Encoding.ASCII.GetBytes(string.Format("0x{0:X}  {1}  \t  {2}", (ushort)parameter.Descriptor.Code, value, parameter.Descriptor.Nickname)), BitConverter.GetBytes(lineBreak) });
                }
            }
            ModuleConfigurationFileHeader header = new ModuleConfigurationFileHeader();
            header.FileType = ModuleConfigurationFileType.SetConfig;
            header.FirmwareType = firmware;
            header.FormatVersion = ModuleConfiguration.FORMAT_VERSION;
            header.SoftwareVersion = software;
            header.HardwareVersion = hardware;
            header.Checksum = 0;
            // The header checksum covers only the body bytes in content, not the header itself.
            Array.ForEach(content, delegate(byte i) { header.Checksum += i; });
            File.WriteAllBytes(file, Bytes.Combine(new byte[][] { Bytes.FromStructure(header), content }));
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password) {
            ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, password, 0);
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware) {
            ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, null);
        }

        /// <summary>
        /// Takes the firmware type and both versions from the SwType, SwVersionOptionConnect and
        /// HwVersionOptionConnect entries in the array. It writes no password and uses a zero
        /// serial.
        /// </summary>
        public static void SaveParameters(string file, ModuleParameter[] parameters) {
            ModuleParameter firmware = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.SwType; });
            ModuleParameter software = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.SwVersionOptionConnect; });
            ModuleParameter hardware = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.HwVersionOptionConnect; });
            ModuleConfiguration.SaveParameters(file, parameters, (SmpSwType)(byte)firmware.NumericValue, (ushort)software.NumericValue, (ushort)hardware.NumericValue);
        }

        /// <summary>
        /// Copies Data from each input parameter into the parameter with the same code, but only
        /// when the data types match. Unmatched inputs are ignored, and a repeated code is applied
        /// again, so the last copy wins.
        /// </summary>
        public int AcceptParameterValues(ModuleParameter[] parameters) {
            int count = 0;
            foreach (ModuleParameter parameter in parameters) {
                ModuleParameter target;
                if (this.TryGetParameterByCode(parameter.Descriptor.Code, out target) && target.Descriptor.Type == parameter.Descriptor.Type) {
                    // The array is cloned so that the two configurations never share one byte
                    // buffer. A null source stays null.
                    target.Data = (parameter.Data != null) ? (byte[])parameter.Data.Clone() : null;
                    count++;
                }
            }
            return count;
        }

        public int AcceptParameterValues(Stream stream) {
            return this.AcceptParameterValues(ModuleConfiguration.LoadParameters(this.Specification, stream));
        }

        public int AcceptParameterValues(string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            return this.AcceptParameterValues(ModuleConfiguration.LoadParameters(this.Specification, file, out header, out flash, out checksum));
        }

        public int AcceptParameterValues(string file) {
            return this.AcceptParameterValues(ModuleConfiguration.LoadParameters(this.Specification, file));
        }

        /// <summary>
        /// Codes listed in WritingOrderStart come first, in list order; codes in WritingOrderEnd
        /// come last, in list order; all others sit between them, sorted by code. With start [A,B]
        /// and end [Y,Z]: B against Z gives -1, an unlisted X against Y gives -1, and X against A
        /// gives 1.
        /// </summary>
        public int CompareByWritingOrder(ModuleParameter parameter1, ModuleParameter parameter2) {
            int start1 = Array.FindIndex(this.Specification.WritingOrderStart, delegate(SmpAdiParamCode i) { return i == parameter1.Descriptor.Code; });
            int start2 = Array.FindIndex(this.Specification.WritingOrderStart, delegate(SmpAdiParamCode i) { return i == parameter2.Descriptor.Code; });
            int end1 = Array.FindIndex(this.Specification.WritingOrderEnd, delegate(SmpAdiParamCode i) { return i == parameter1.Descriptor.Code; });
            int end2 = Array.FindIndex(this.Specification.WritingOrderEnd, delegate(SmpAdiParamCode i) { return i == parameter2.Descriptor.Code; });
            if (start1 >= 0 && start2 >= 0) {
                return start1.CompareTo(start2);
            }
            if (end1 >= 0 && end2 >= 0) {
                return end1.CompareTo(end2);
            }
            // Reached when at most one side is in each list. Here the first parameter goes earlier
            // if it is in the start list or the second is in the end list.
            if (start1 >= 0 || end2 >= 0) {
                return -1;
            }
            if (start2 >= 0 || end1 >= 0) {
                return 1;
            }
            return parameter1.Descriptor.Code.CompareTo(parameter2.Descriptor.Code);
        }
    }
}
