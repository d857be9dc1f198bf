/*
 * Reads and writes a legacy configuration file made of a header structure followed by text
 * records, one per parameter. Load matches each record's hex code against a fresh
 * RobustConfiguration and returns only the matched parameters, with their stored values and any
 * error tag; it also yields the header, an optional settings block and a byte sum. Save optionally
 * adds an encrypted password record and prepends a header holding the sum of the bytes after it.
 * The shorter overloads pass defaults.
 */
using Selvinex.Common;
using Selvinex.Flash;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;


namespace Selvinex.SMP.Legacy
{
    internal static class ConfigurationFile
    {       
        public static void Load(Stream stream, out ConfigurationFileHeader header, out ConfigurationParameter[] parameters, out SixSettings flash, out uint checksum)
        {
            byte[] content = new byte[stream.Length];
            // Rewinds the stream and reads it into one array, which both the header and the record
            // parsing then use.
            stream.Position = 0; stream.Read(content, 0, content.Length);
            header = (ConfigurationFileHeader)Bytes.ToStructure(content, typeof(ConfigurationFileHeader));
            RobustConfiguration configuration = new RobustConfiguration();
            // Splits the content on the byte pair 13, 10 and handles only pieces that begin with
            // the two-byte marker checked next.
            foreach (byte[] line in Bytes.Split(content, new byte[] { 13, 10 }, false))
            {
                if (line.Length >= 2 && line[0] == 0x30 && line[1] == 0x78)
                {
                    string head = Strings.FromNullTerminated(line, 2, line.Length - 2);
                    // Up to three fields result: code, value and an optional note. The first field
                    // must parse as a hexadecimal code.
                    string[] split = head.Split(new string[] { ": ", " is ", " ist " }, StringSplitOptions.None);
                    if (split.Length >= 2)
                    {
                        ushort code;
                        if (ushort.TryParse(split[0].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                        {
                            ConfigurationParameter parameter = configuration.Parameters.Find(i => { return (ushort)i.Code == code; });
                            // Setting Tag to a string is what the final FindAll keeps. Unknown
                            // codes and the User code get no Tag here and are left out of the
                            // result.
                            if (parameter != null && parameter.Code != SmpAdiParamCode.User)
                            {
                                parameter.Tag = string.Empty;
                                byte error;
                                // A value field that mentions error is read as a hex error code
                                // after its 0x. The name of that code becomes the Tag, and no
                                // value is stored.
                                if (split[1].IndexOf("error", StringComparison.InvariantCultureIgnoreCase) >= 0 && byte.TryParse(split[1].Substring(split[1].IndexOf("0x") + 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out error))
                                    parameter.Tag = ((SmpErrorCode)error).ToString();
                                else
                                {
                                    // Storage gets the trimmed text, or the text of uint.MaxValue
                                    // for SerialOptionConnect marked unlimited. A rejected value
                                    // is swallowed, and the parameter is still returned.
                                    try { parameter.Storage = parameter.Code == SmpAdiParamCode.SerialOptionConnect && split[1].Contains("unlimited") ? uint.MaxValue.ToString() : split[1].Trim(); }
                                    catch { }
                                    // A third field, when present, may carry a null marker with
                                    // an error code.
                                    if (split.Length >= 3 && split[2].IndexOf("null", StringComparison.InvariantCultureIgnoreCase) >= 0 && byte.TryParse(split[2].Substring(split[2].IndexOf("0x") + 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out error))
                                        parameter.Tag = ((SmpErrorCode)error).ToString();
                                    else
                                    {
                                        // Without a null marker, a parameter whose Validity is
                                        // nonzero after the assignment keeps the raw value text as
                                        // its Tag; otherwise the Tag stays empty.
                                        if (parameter.Validity != 0) parameter.Tag = split[1].Trim();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            parameters = configuration.Parameters.FindAll(i => { return i.Tag is string; }).ToArray();
            // The settings are built from offset 15 only when the file has at least 229 bytes and
            // byte 14 is 0xd6; otherwise flash is null.
            flash = content.Length >= 229 && content[14] == 0xd6 ? new SixSettings(content, 15) : null;
            // The checksum is a plain unsigned sum of every byte from offset 12 to the end of the
            // file.
            checksum = 0; for (int i = 12; i < content.Length; i++) checksum += content[i];
        }
        public static void Load(Stream stream, out ConfigurationParameter[] parameters)
        {
            ConfigurationFileHeader header; SixSettings flash; uint checksum;
            Load(stream, out header, out parameters, out flash, out checksum);
        }
        public static void Load(string file, out ConfigurationFileHeader header, out ConfigurationParameter[] parameters, out SixSettings flash, out uint checksum)
        {
            using (Stream stream = File.OpenRead(file)) Load(stream, out header, out parameters, out flash, out checksum);
        }
        public static void Load(string file, out ConfigurationParameter[] parameters)
        {
            ConfigurationFileHeader header; SixSettings flash; uint checksum;
            Load(file, out header, out parameters, out flash, out checksum);
        }

        public static void Save(string file, SmpSwType release, ushort format, ushort software, ushort hardware, ConfigurationParameter[] parameters, string password, uint serial)
        {
            // The content starts with the two bytes of config, and the same two bytes end every
            // record written below.
            ushort config = 2573; byte[] content = BitConverter.GetBytes(config);
            // Puts 2 in the low byte and the release in the high byte, so release 3 gives 0x0302.
            ushort version = (ushort)(2 | ((byte)release << 8));
            if (password != null)
            {
                // Hardware numbers with an odd tens digit are lowered by 10 before keying: 135
                // becomes 125, while 120 stays.
                ushort validHardware = ((hardware / 10) % 2) == 1 ? (ushort)(hardware - 10) : hardware;
                // The key material is version, format and that hardware value, then the same three
                // passed through SwapPairs. It ends with the serial or, when the serial is 0, with
                // version and format again.
                byte[][] serialization = { BitConverter.GetBytes(version), BitConverter.GetBytes(format), BitConverter.GetBytes(validHardware), Bytes.SwapPairs(BitConverter.GetBytes(version)), Bytes.SwapPairs(BitConverter.GetBytes(format)), Bytes.SwapPairs(BitConverter.GetBytes(validHardware)) };
                byte[] serJobject = Bytes.Combine(serialization);
                if (serial != 0) { serJobject = Bytes.Combine(new byte[][] { serJobject, BitConverter.GetBytes(serial) }); }                   
                else { serJobject = Bytes.Combine(new byte[][] { serJobject, BitConverter.GetBytes(version), BitConverter.GetBytes(format) }); }
                // The password is stored null-terminated in a block of Aes16.DATA_LENGTH bytes and
                // encrypted with that key. It sits between a fixed text prefix and the separator.
                byte[] plain = new byte[Aes16.DATA_LENGTH]; Strings.ToNullTerminated(password, plain);               
                content = Bytes.Combine(new byte[][] { content, Encoding.ASCII.GetBytes(string.Format("04ff{0}", ((ushort)32218).ToString("x4"))), new Aes16(serJobject).Encrypt(plain), BitConverter.GetBytes(config) });
            }
            foreach (ConfigurationParameter parameter in parameters)
                content = Bytes.Combine(new byte[][] { content, Encoding.ASCII.GetBytes(string.Format("03{0}={1}: {2} = 0x0000", ((ushort)parameter.Code).ToString("x4"), parameter.Storage, parameter.Code)), BitConverter.GetBytes(config) });
            // The header checksum sums only the content bytes, so the header itself is excluded.
            uint accumulation = 0; Array.ForEach(content, i => { accumulation += i; });
            File.WriteAllBytes(file, Bytes.Combine(new byte[][] { Bytes.FromStructure(new ConfigurationFileHeader(ConfigurationFileType.SetConfig, release, format, software, hardware, accumulation)), content }));
        }
        public static void Save(string file, SmpSwType release, ushort format, ushort software, ushort hardware, ConfigurationParameter[] parameters, string password)
        {
            Save(file, release, format, software, hardware, parameters, password, 0);
        }
        public static void Save(string file, SmpSwType release, ushort format, ushort software, ushort hardware, ConfigurationParameter[] parameters)
        {
            Save(file, release, format, software, hardware, parameters, null, 0);
        }
        public static void Save(string file, ConfigurationParameter[] parameters, string password, uint serial)
        {
            // Release, software and hardware come from the SwType, SwVersionOptionConnect and
            // HwVersionOptionConnect parameters when these are present with the expected type,
            // otherwise 0. Format is fixed at 100, the value of FORMAT_VERSION.
            ConfigurationParameter swType = Array.Find(parameters, i => { return i.Code == SmpAdiParamCode.SwType; });
            ConfigurationParameter swVersion = Array.Find(parameters, i => { return i.Code == SmpAdiParamCode.SwVersionOptionConnect; });
            ConfigurationParameter hwVersion = Array.Find(parameters, i => { return i.Code == SmpAdiParamCode.HwVersionOptionConnect; });
            Save(file, (SmpSwType)(byte)(swType is ParameterEnumeration ? (swType as ParameterEnumeration).Number : 0m), 100, swVersion is ParameterUInt16Version ? (swVersion as ParameterUInt16Version).Value : (ushort)0, hwVersion is ParameterUInt16Version ? (hwVersion as ParameterUInt16Version).Value : (ushort)0, parameters, password, serial);
        }
        public static void Save(string file, ConfigurationParameter[] parameters, string password)
        {
            Save(file, parameters, password, 0);
        }
        public static void Save(string file, ConfigurationParameter[] parameters)
        {
            Save(file, parameters, null, 0);
        }
        public const ushort FORMAT_VERSION = 100;
    }

    /// <summary>
    /// Load reads and Save writes this structure at the start of the file through Bytes.ToStructure
    /// and Bytes.FromStructure.
    /// </summary>
    internal struct ConfigurationFileHeader
    {
        public ConfigurationFileHeader(ConfigurationFileType type, SmpSwType release, ushort format, ushort software, ushort hardware, uint checksum)
        {
            Type = type; Release = release; Format = format; Software = software; Hardware = hardware; Checksum = checksum;
        }
        public ConfigurationFileType Type;
        public SmpSwType Release;
        public ushort Format;
        public ushort Software;
        public ushort Hardware;
        public UInt32 Checksum;
    }
}
