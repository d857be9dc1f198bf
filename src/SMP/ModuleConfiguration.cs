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
        public const ushort FORMAT_VERSION = 100;

        List<ModuleParameter> parameters = new List<ModuleParameter>();

        ConfigurationSpecification specification;

        UnitSystem unitSystem;

        /// <summary>
        /// Adds one parameter per descriptor. If the specification has no UnitSystem descriptor, a
        /// UINT8 UnitSystem is created so the property is never null. That fallback is not added to
        /// the parameter list.
        /// </summary>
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

        public void AddParameter(ParameterDescriptor descriptor) {
            // UnitSystem and both gear ratios get their own parameter types. Adding a second
            // UnitSystem descriptor replaces the UnitSystem property, but both stay in the list.
            if (descriptor.Code == SmpAdiParamCode.UnitSystem) {
                UnitSystem i = new UnitSystem(descriptor, this);
                this.UnitSystem = i;
                this.parameters.Add(i);
            } else if (descriptor.Code == SmpAdiParamCode.Ratio0) {
                this.parameters.Add(new GearRatio(descriptor, this));
            } else if (descriptor.Code == SmpAdiParamCode.Ratio1) {
                this.parameters.Add(new GearRatio(descriptor, this));
            } else {
                this.parameters.Add(new ModuleParameter(descriptor, this));
            }
        }

        public bool TryGetParameterByCode(SmpAdiParamCode code, out ModuleParameter parameter) {
            ModuleParameter i = this.parameters.Find(delegate(ModuleParameter j) { return j.Descriptor.Code == code; });
            parameter = i;
            return i != null;
        }

        public ModuleParameter GetParameterByCode(SmpAdiParamCode code) {
            return this.parameters.Find(delegate(ModuleParameter i) { return i.Descriptor.Code == code; });
        }

        public ModuleParameter[] GetParameters(bool writing) {
            ModuleParameter[] i = this.parameters.ToArray();
            if (writing) {
                Array.Sort(i, this.CompareByWritingOrder);
            }
            return i;
        }

        public ModuleParameter[] GetParameters() {
            return this.GetParameters(false);
        }

        public ModuleParameter FindParameter(Predicate<ModuleParameter> match) {
            return this.parameters.Find(match);
        }

        public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match, bool writing) {
            ModuleParameter[] i = this.parameters.FindAll(match).ToArray();
            if (writing) {
                Array.Sort(i, this.CompareByWritingOrder);
            }
            return i;
        }

        public ModuleParameter[] FindParameters(Predicate<ModuleParameter> match) {
            return this.FindParameters(match, false);
        }

        public void ForEachParameter(Action<ModuleParameter> action) {
            this.parameters.ForEach(action);
        }

        /// <summary>
        /// Reads the whole stream from position 0 whatever its current position. Returns the split
        /// fields of each parameter line, plus the header, the optional flash block and a byte-sum
        /// checksum.
        /// </summary>
        public static string[][] ReadData(Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            byte[] i = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(i, 0, i.Length);
            header = (ModuleConfigurationFileHeader)Bytes.ToStructure(i, typeof(ModuleConfigurationFileHeader));
            // The flash settings block is read only when the file has at least 229 bytes and byte
            // 14 equals 214. It then starts at offset 15. Otherwise flash is null.
            flash = (i.Length >= 229 && i[14] == 214) ? new SixSettings(i, 15) : null;
            List<string[]> j = new List<string[]>();
            byte[] k = i;
            byte[] l = new byte[] { 13, 10 };
            // Lines are split on the two-byte separator 13, 10, the same pair that SaveParameters
            // writes after every line.
            foreach (byte[] m in Bytes.Split(k, l, false)) {
                // Only lines starting with the bytes 48 and 120 are treated as parameter lines.
                // The text is taken after those two bytes.
                if (m.Length >= 2 && m[0] == 48 && m[1] == 120) {
                    string n = Strings.FromNullTerminated(m, 2, (m.Length - 2)).Trim();
                    // Code and value are separated by two spaces or a tab. Each field is trimmed
                    // afterwards, so padding around a separator does not end up in a value.
                    string[] o = n.Split(new string[] { "  ", "\t", "  " }, StringSplitOptions.None);
                    int p;
                    for (p = 0; p < o.Length; p++) {
                        o[p] = o[p].Trim();
                    }
                    ushort q;
                    // Lines with fewer than two fields, or whose first field is not a hex ushort,
                    // are dropped without error. LoadParameters relies on this when it indexes
                    // l[1] and parses l[0] again.
                    if (o.Length >= 2 && ushort.TryParse(o[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out q)) {
                        // These three codes are moved to the front. Because each is inserted at
                        // index 0, they end up in reverse of their order in the file.
                        if (q == 32117 || q == 32056 || q == 32057) {
                            j.Insert(0, o);
                        } else {
                            j.Add(o);
                        }
                    }
                }
            }
            // The checksum is a plain byte sum starting at offset 12. Bytes 0 to 11 are not
            // counted.
            checksum = 0;
            for (int r = 12; r < i.Length; r++) {
                checksum += i[r];
            }
            return j.ToArray();
        }

        public static string[][] ReadData(string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            string[][] i;
            using (Stream j = File.OpenRead(file)) {
                i = ReadData(j, out header, out flash, out checksum);
            }
            return i;
        }

        /// <summary>
        /// Returns only codes that the specification knows, excluding User, in file order. A
        /// parameter that appears twice in the file is returned twice, and both entries are the
        /// same object holding the later value.
        /// </summary>
        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            List<ModuleParameter> i = new List<ModuleParameter>();
            ModuleConfiguration j = new ModuleConfiguration(specification);
            string[][] k = ReadData(stream, out header, out flash, out checksum);
            foreach (string[] l in k) {
                ModuleParameter m;
                if (j.TryGetParameterByCode((SmpAdiParamCode)ushort.Parse(l[0], NumberStyles.HexNumber), out m) && m.Descriptor.Code != SmpAdiParamCode.User) {
                    // A BLOCKED_BY_USER value leaves the parameter at its default, but it is still
                    // returned and tagged.
                    if (!l[1].Contains("BLOCKED_BY_USER")) {
                        try {
                            // For SerialOptionConnect, a value containing RANDOM_QUALITY is stored
                            // as uint.MaxValue instead of being parsed.
                            if (m.Descriptor.Code == SmpAdiParamCode.SerialOptionConnect && l[1].Contains("RANDOM_QUALITY")) {
                                m.NumericValue = uint.MaxValue;
                            } else if (m.Descriptor.Type == SmpDataType.DT_UINT64 || m.Descriptor.Type == SmpDataType.DT_INT64) {
                                // 64-bit values are hex text. The first two characters are skipped
                                // as a prefix before parsing.
                                m.Data = BitConverter.GetBytes(ulong.Parse(l[1].Substring(2), NumberStyles.HexNumber));
                            } else if (m.IsNumeric && m.Descriptor.Type != SmpDataType.DT_BOOL) {
                                // Numbers are parsed with the invariant culture, to match the "R"
                                // formatting used in SaveParameters.
                                m.NumericValue = double.Parse(l[1], CultureInfo.InvariantCulture);
                            } else {
                                m.TextValue = l[1];
                            }
                        } catch {
                            continue;
                        }
                    }
                    // Tag keeps the raw split line so that callers can see the text as it was in
                    // the file.
                    m.Tag = l;
                    i.Add(m);
                }
            }
            return i.ToArray();
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, Stream stream) {
            ModuleConfigurationFileHeader i;
            SixSettings j;
            uint k;
            return ModuleConfiguration.LoadParameters(specification, stream, out i, out j, out k);
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file, out ModuleConfigurationFileHeader header, out SixSettings flash, out uint checksum) {
            ModuleParameter[] i;
            using (Stream j = File.OpenRead(file)) {
                i = LoadParameters(specification, j, out header, out flash, out checksum);
            }
            return i;
        }

        public static ModuleParameter[] LoadParameters(ConfigurationSpecification specification, string file) {
            ModuleConfigurationFileHeader i;
            SixSettings j;
            uint k;
            return ModuleConfiguration.LoadParameters(specification, file, out i, out j, out k);
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password, uint serial) {
            // GetBytes(2573) gives the bytes 13, 10 on little-endian platforms. That is the line
            // separator ReadData splits on.
            ushort i = 2573;
            byte[] j = BitConverter.GetBytes(i);
            // Low byte is 2 and high byte is the firmware type. For example, firmware 3 gives
            // 0x0302 = 770.
            ushort k = (ushort)(2 | (((byte)firmware) << 8));
            if (!string.IsNullOrWhiteSpace(password)) {
                // Hardware versions 110 to 119 and 130 to 139 are reduced by 10 for the key, so
                // 115 becomes 105. All other values are used unchanged.
                ushort l = (Utils.IsInRange(hardware, 110, 119) || Utils.IsInRange(hardware, 130, 139)) ? (ushort)(hardware - 10) : hardware;
                // Key material is k, FORMAT_VERSION and the adjusted hardware version, each
                // little-endian, then the same three with their byte pairs swapped.
                byte[] m = Bytes.Combine(new byte[][] { BitConverter.GetBytes(k), BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION), BitConverter.GetBytes(l), Bytes.SwapPairs(BitConverter.GetBytes(k)), Bytes.SwapPairs(BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION)), Bytes.SwapPairs(BitConverter.GetBytes(l)) });
                // With no serial number, k and FORMAT_VERSION are appended again in its place.
                // Either way the key grows by four more bytes.
                if (serial == 0) {
                    m = Bytes.Combine(new byte[][] { m, BitConverter.GetBytes(k), BitConverter.GetBytes(ModuleConfiguration.FORMAT_VERSION) });
                } else {
                    m = Bytes.Combine(new byte[][] { m, BitConverter.GetBytes(serial) });
                }
                // The password is written null-terminated into a 16-byte block, which is then
                // encrypted with the derived key.
                byte[] n = new byte[16];
                Strings.ToNullTerminated(password, n);
                j = Bytes.Combine(new byte[][] { j, Encoding.ASCII.GetBytes(string.Format("0x{0:X}", (ushort)0x7DDA)), new Aes16(m).Encrypt(n), BitConverter.GetBytes(i) });
            }
            // Parameters are written in the order of the array given. Callers that need device
            // writing order should pass the result of GetParameters(true).
            foreach (ModuleParameter o in parameters) {
                if (o.Descriptor.Code != SmpAdiParamCode.User) {
                    string n;
                    // An invalid parameter is still written, with an empty value.
                    if (!o.IsValid) {
                        n = string.Empty;
                    } else if (o.Descriptor.Type == SmpDataType.DT_BOOL) {
                        // Booleans are written as lowercase true or false. Any nonzero numeric
                        // value counts as true.
                        bool p = !(o.NumericValue == 0);
                        n = p.ToString().ToLower();
                    } else if (o.IsNumeric) {
                        double p = o.NumericValue;
                        // The "R" format with the invariant culture keeps doubles round-trippable
                        // regardless of the machine's locale.
                        n = p.ToString("R", CultureInfo.InvariantCulture);
                    } else if (o.Descriptor.Type == SmpDataType.DT_BINARY) {
                        n = BitConverter.ToString(o.Data);
                    } else {
                        n = o.TextValue;
                    }
                    // "0x", code, two spaces, value, then the nickname behind a tab: the layout ReadData splits.
                    j = Bytes.Combine(new byte[][] { j, Encoding.ASCII.GetBytes(string.Format("0x{0:X}  {1}  \t  {2}", (ushort)o.Descriptor.Code, n, o.Descriptor.Nickname)), BitConverter.GetBytes(i) });
                }
            }
            ModuleConfigurationFileHeader q = new ModuleConfigurationFileHeader();
            q.FileType = ModuleConfigurationFileType.SetConfig;
            q.FirmwareType = firmware;
            q.FormatVersion = ModuleConfiguration.FORMAT_VERSION;
            q.SoftwareVersion = software;
            q.HardwareVersion = hardware;
            q.Checksum = 0;
            // The header checksum covers only the body bytes in j, not the header itself.
            Array.ForEach(j, delegate(byte r) { q.Checksum += r; });
            File.WriteAllBytes(file, Bytes.Combine(new byte[][] { Bytes.FromStructure(q), j }));
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware, string password) {
            ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, password, 0);
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters, SmpSwType firmware, ushort software, ushort hardware) {
            ModuleConfiguration.SaveParameters(file, parameters, firmware, software, hardware, null);
        }

        public static void SaveParameters(string file, ModuleParameter[] parameters) {
            // Requires SwType, SwVersionOptionConnect and HwVersionOptionConnect to be present in
            // the array. If any is missing, Array.Find returns null and the dereference throws.
            ModuleParameter i = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.SwType; });
            ModuleParameter j = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.SwVersionOptionConnect; });
            ModuleParameter k = Array.Find(parameters, delegate(ModuleParameter p) { return p.Descriptor.Code == SmpAdiParamCode.HwVersionOptionConnect; });
            ModuleConfiguration.SaveParameters(file, parameters, (SmpSwType)(byte)i.NumericValue, (ushort)j.NumericValue, (ushort)k.NumericValue);
        }

        /// <summary>
        /// Copies values only where both the code and the data type match. Returns the number of
        /// values copied. Data is cloned, so the two configurations never share a buffer.
        /// </summary>
        public int AcceptParameterValues(ModuleParameter[] parameters) {
            int i = 0;
            foreach (ModuleParameter j in parameters) {
                ModuleParameter k;
                if (this.TryGetParameterByCode(j.Descriptor.Code, out k) && k.Descriptor.Type == j.Descriptor.Type) {
                    k.Data = (j.Data != null) ? (byte[])j.Data.Clone() : null;
                    i++;
                }
            }
            return i;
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
        /// Codes in WritingOrderStart come first, in list order. Codes in WritingOrderEnd come
        /// last, in list order. All other codes are ordered by numeric code between them.
        /// </summary>
        public int CompareByWritingOrder(ModuleParameter parameter1, ModuleParameter parameter2) {
            int i = Array.FindIndex(this.Specification.WritingOrderStart, delegate(SmpAdiParamCode m) { return m == parameter1.Descriptor.Code; });
            int j = Array.FindIndex(this.Specification.WritingOrderStart, delegate(SmpAdiParamCode m) { return m == parameter2.Descriptor.Code; });
            int k = Array.FindIndex(this.Specification.WritingOrderEnd, delegate(SmpAdiParamCode m) { return m == parameter1.Descriptor.Code; });
            int l = Array.FindIndex(this.Specification.WritingOrderEnd, delegate(SmpAdiParamCode m) { return m == parameter2.Descriptor.Code; });
            if (i >= 0 && j >= 0) {
                return i.CompareTo(j);
            }
            if (k >= 0 && l >= 0) {
                return k.CompareTo(l);
            }
            // Reached when exactly one parameter is in one of the lists. If parameter1 is in the
            // start list or parameter2 is in the end list, parameter1 goes first.
            if (i >= 0 || l >= 0) {
                return -1;
            }
            if (j >= 0 || k >= 0) {
                return 1;
            }
            return parameter1.Descriptor.Code.CompareTo(parameter2.Descriptor.Code);
        }
    }
}
