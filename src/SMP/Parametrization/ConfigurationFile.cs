using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Selvinex.Common;
using Selvinex.Flash;
using AdiParamCode = Selvinex.SMP.SmpAdiParamCode;
using ErrorCode = Selvinex.SMP.SmpErrorCode;
using SwType = Selvinex.SMP.SmpSwType;

namespace Selvinex.SMP.Parametrization
{
	/// <summary>
	/// Represents a file which contains configuration parameters for the controller.
	/// </summary>
	static class ConfigurationFile
	{
		/// <summary>
		/// Format of the file structure saved for SMP Manager.
		/// </summary>
		public const ushort FORMAT_VERSION = 100;

		/// <summary>
		/// Type of a controller configuration file used to load and save parameters to the device.
		/// </summary>
		public enum FileType : byte
		{
			/// <summary>
			/// The file contains the flash manager ASCII data.
			/// </summary>
			Flash = 0x00,
			/// <summary>
			/// The file contains settings recieved from a device and is used to display these parameters.
			/// </summary>
			GetConfig = 0x01,
			/// <summary>
			/// The file contains settings to sent to a device.
			/// </summary>
			SetConfig = 0x02,
			/// <summary>
			/// The file contains flash manager binary image used for firmware programming.
			/// </summary>
			Program = 0x03
		}

		/// <summary>
		/// File header with version and content type information.
		/// </summary>
		public struct FileHeader
		{
			/// <summary>
			/// Type of the configuration file.
			/// </summary>
			public FileType Type;
			/// <summary>
			/// Firmware release type.
			/// </summary>
			public SwType Release;
			/// <summary>
			/// Firmware format version.
			/// </summary>
			public ushort Format;
			/// <summary>
			/// Firmware version.
			/// </summary>
			public ushort Software;
			/// <summary>
			/// Hardware version.
			/// </summary>
			public ushort Hardware;

			/// <summary>
			/// File payload checksum.
			/// </summary>
			public uint Checksum;

			/// <summary>
			/// Constructs a file header.
			/// </summary>
			/// <param name="type">File type.</param>
			/// <param name="release">Firmware release type.</param>
			/// <param name="format">Firmware format version.</param>
			/// <param name="software">Firmware version.</param>
			/// <param name="hardware">Hardware version.</param>
			/// <param name="checksum">File payload checksum.</param>
			public FileHeader(FileType type, SwType release, ushort format, ushort software, ushort hardware, uint checksum)
			{
				Type = type;
				Release = release;
				Format = format;
				Software = software;
				Hardware = hardware;
				Checksum = checksum;
			}
		}

		/// <summary>
		/// Loads configuration parameters from a data stream.
		/// </summary>
		/// <param name="stream">Stream that contains an extracted file.</param>
		/// <param name="header">Extracted file header.</param>
		/// <param name="parameters">Configuration parameters extracted from the file.</param>
		/// <param name="flash">Default controller settings extracted from the file.</param>
		/// <param name="checksum">Calculated checksum of the file payload.</param>
		public static void Load(Stream stream, out FileHeader header, out ConfigurationParameter[] parameters, out SixSettings flash, out uint checksum)
		{
			// Take the file data.
			Byte[] data = new Byte[stream.Length];
			// Reading from position 0 means the checksum and header always cover the whole stream,
			// whatever the caller's position. A single Read may return fewer bytes than requested
			// on some streams; the rest of the buffer then stays zero.
			stream.Position = 0;
			stream.Read(data, 0, data.Length);

			// Take the file's header.
			header = (FileHeader)Bytes.ToStructure(data, typeof(FileHeader));

			// Take default parameters from the database..
			var database = new RobustConfiguration();

			// Lines are split on CR LF. Save writes each parameter line with an extra CR LF around
			// it, so empty lines appear and must be tolerated.
			Byte[] separator = new byte[] { 0x0D, 0x0A };
			foreach (Byte[] line in Bytes.Split(data, separator, false))
				if (line.Length >= 2 && line[0] == 0x30 && line[1] == 0x78) // 0x
				{
					// The leading "0x" is skipped, so the text starts at the hex parameter code.
					// Reading stops at the first zero byte.
					String text = Strings.FromNullTerminated(line, 2, (line.Length - 2));
					// ".0," separates the code from the value and "," the value from the message
					// field, as Save writes them: "5E.0,12,msg=Id" gives "5E", "12", "msg=Id". The
					// password line "FFF0.0,7DDA" gives a code that is not in the database and is
					// skipped below.
					String[] values = text.Split(new String[] { ".0,", "," }, StringSplitOptions.None);
					if (values.Length < 2)
						continue;

					UInt16 paramCode;
					if (UInt16.TryParse(values[0].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out paramCode))
					{
						// Only codes known to the freshly built database are taken. Unknown codes
						// in the file are ignored, and a duplicate code overwrites the earlier
						// line's result.
						ConfigurationParameter p = database.Parameters.Find(i => (UInt16)i.Code == paramCode);
						// The User parameter is never loaded from a file.
						if (p != null && p.Code != AdiParamCode.User)
						{
							// An empty Tag marks the parameter as present in the file. Only
							// parameters whose Tag is a string are returned, so this must be set
							// before any parsing that can fail.
							p.Tag = String.Empty;

							// Write acknowledge error.
							Byte error;
							// An acknowledge field looks like "msg=0x.." and its hex byte after
							// "0x" becomes the error name. When such an error is found, the value
							// is not stored.
							if ((values[1].IndexOf("msg=", StringComparison.InvariantCultureIgnoreCase) >= 0) && Byte.TryParse(values[1].Substring(values[1].IndexOf("0x") + 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out error))
								p.Tag = ((ErrorCode)error).ToString();
							else
							{
								// An asterisk in the SerialOptionConnect value is stored as
								// UInt32.MaxValue. A value that cannot be parsed leaves Data
								// unchanged, and the failure shows only through Validity below.
								try { p.Storage = ((p.Code == AdiParamCode.SerialOptionConnect) && values[1].Contains("*")) ? UInt32.MaxValue.ToString() : values[1].Trim(); }
								catch { }

								// Read error.
								if ((values.Length > 2) && (values[2].IndexOf("msg=", StringComparison.InvariantCultureIgnoreCase) >= 0) && Byte.TryParse(values[2].Substring(values[2].IndexOf("0x") + 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out error))
									p.Tag = ((ErrorCode)error).ToString();
								else if (p.Validity != ConfigurationParameter.DataValidity.Ok) // Normalize value.
									p.Tag = values[1].Trim();
							}
						}
					}
				}

			// Take parameters with data.
			parameters = database.Parameters.FindAll(i => (i.Tag is String)).ToArray();

			// Take default controller settings.
			flash = (data.Length >= 229 && data[14] == 0xD6) ? new SixSettings(data, 15) : null;

			// Calculate data checksum.
			checksum = 0;
			// The sum starts at byte 12 so that the header fields before the checksum are skipped.
			// It wraps on overflow, which matches Save summing its payload into a UInt32.
			for (Int32 i = 12; i < data.Length; i++)
				checksum += data[i];
		}
		/// <summary>
		/// Loads configuration parameters from a data stream shortly.
		/// </summary>
		/// <param name="stream">Stream that contains an extracted file.</param>
		/// <param name="parameters">Configuration parameters extracted from the file.</param>
		public static void Load(Stream stream, out ConfigurationParameter[] parameters)
		{
			// Header, settings and checksum are discarded by this short form.
			FileHeader header;
			SixSettings flash;
			UInt32 checksum;
			Load(stream, out header, out parameters, out flash, out checksum);
		}
		/// <summary>
		/// Loads configuration parameters from a file at the specified path.
		/// </summary>
		/// <param name="file">File for reading.</param>
		/// <param name="header">Extracted file header.</param>
		/// <param name="parameters">Configuration parameters extracted from the file.</param>
		/// <param name="flash">Default controller settings extracted from the file.</param>
		/// <param name="checksum">Calculated checksum of the file payload.</param>
		public static void Load(String file, out FileHeader header, out ConfigurationParameter[] parameters, out SixSettings flash, out uint checksum)
		{
			// The stream is disposed even when parsing throws.
			using (Stream stream = File.OpenRead(file))
				Load(stream, out header, out parameters, out flash, out checksum);
		}
		/// <summary>
		/// Loads configuraton parameters from a file at the specified path shortly.
		/// </summary>
		/// <param name="file">File for reading.</param>
		/// <param name="parameters">Configuration parameters extracted from the file.</param>
		public static void Load(String file, out ConfigurationParameter[] parameters)
		{
			FileHeader header;
			SixSettings flash;
			UInt32 checksum;
			Load(file, out header, out parameters, out flash, out checksum);
		}

		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// </summary>
		/// <param name="file">File to be written.</param>
		/// <param name="release">Firmware release of the device configuration.</param>
		/// <param name="format">Format version of the device configuration.</param>
		/// <param name="software">Firmware version of the device configuration.</param>
		/// <param name="hardware">Hardware version of the device configuration.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		/// <param name="password"> Password for accessing configuration parameter.</param>
        /// <param name="serial">Serial number of the controller.</param>
        public static void Save(string file, SwType release, UInt16 format, UInt16 software, UInt16 hardware, ConfigurationParameter[] parameters, String password, UInt32 serial)
		{
			// Define a line break.
			UInt16 separator = 0x0A0D;

			// Combine ASCII characters to a one block of data.
			Byte[] ascii = BitConverter.GetBytes(separator);

			// Define a signature.
			UInt16 sign = (UInt16)(0x02 | ((Byte)release << 8));

			// Encrypt parameters with password.
			if (password != null)
			{
				// Encrypt a payload.
				UInt16 encryptHardware = (UInt16)((hardware / 10) % 2 == 1 ? hardware - 10 : hardware);
				// The AES key material is the signature, format and adjusted hardware, followed by
				// the same three values with their byte pairs swapped. For hardware 115,
				// (115/10)%2 is 1, so 105 is used; for 125 the value stays 125.
				Byte[] descriptor = Bytes.Combine(
					BitConverter.GetBytes(sign),
					BitConverter.GetBytes(format),
					BitConverter.GetBytes(encryptHardware),
					Bytes.SwapPairs(BitConverter.GetBytes(sign)),
					Bytes.SwapPairs(BitConverter.GetBytes(format)),
					Bytes.SwapPairs(BitConverter.GetBytes(encryptHardware))
				);

				// Add the serial number to the payload.
				if (serial != 0)
					descriptor = Bytes.Combine(
						descriptor,
						BitConverter.GetBytes(serial)
					);
				else
					descriptor = Bytes.Combine(
						descriptor,
						BitConverter.GetBytes(sign),
						BitConverter.GetBytes(format)
					);

				// The password is limited to a 16-byte zero-terminated block, which is one AES
				// block.
				Byte[] passwordBuffer = new Byte[Aes16.DATA_LENGTH];
				Strings.ToNullTerminated(password, passwordBuffer);

				// The encrypted password is written as a pseudo-parameter line with code FFF0,
				// placed before all real parameter lines.
				ascii = Bytes.Combine(
					ascii,
					Encoding.ASCII.GetBytes(String.Format("\r\n0xFFF0.0,{0}\r\n", 0x7DDA.ToString("X"))),
					new Aes16(descriptor).Encrypt(passwordBuffer),
					BitConverter.GetBytes(separator)
				);
			}

			// Also combine parameters to the ASCII block.
			foreach (ConfigurationParameter p in parameters)
				ascii = Bytes.Combine(
					ascii,
					Encoding.ASCII.GetBytes(String.Format("\r\n0x{0:X4}.0,{1},msg={2}\r\n", ((UInt16)p.Code).ToString("X"), p.Storage, p.Code.ToString())),
					BitConverter.GetBytes(separator)
				);

			// The checksum covers only the payload, not the header, and wraps modulo 2^32.
			UInt32 checksum = 0;
			Array.ForEach(ascii, i => checksum += i);

			// Compose the header and the payload to a file, save it.
			File.WriteAllBytes(file, Bytes.Combine(
				Bytes.FromStructure(new FileHeader(FileType.SetConfig, release, format, software, hardware, checksum)),
				ascii
			));
		}
		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// </summary>
		/// <param name="file">File to be written</param>
		/// <param name="release">Firmware release of the device configuration.</param>
		/// <param name="format">Format version of the device configuration.</param>
		/// <param name="software">Firmware version of the device configuration.</param>
		/// <param name="hardware">Hardware version of the device configuration.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		/// <param name="password"> Password for accessing configuration parameter.</param>
		public static void Save(String file, SwType release, UInt16 format, UInt16 software, UInt16 hardware, ConfigurationParameter[] parameters, String password)
		{
			// A serial of 0 means no serial is used. Save then pads the key with the signature and
			// format instead.
			Save(file, release, format, software, hardware, parameters, password, 0);
		}
		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// </summary>
		/// <param name="file">File to be written.</param>
		/// <param name="release">Firmware release of the device configuration.</param>
		/// <param name="format">Format version of the device configuration.</param>
		/// <param name="software">Firmware version of the device configuration.</param>
		/// <param name="hardware">Hardware version of the device configuration.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		public static void Save(String file, SwType release, UInt16 format, UInt16 software, UInt16 hardware, ConfigurationParameter[] parameters)
		{
			// A null password means no encrypted password block is written.
			Save(file, release, format, software, hardware, parameters, null, 0);
		}
		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// The header information is acquired from device configuration parameters.
		/// </summary>
		/// <param name="file">File to be written.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		/// <param name="password"> Password for accessing configuration parameter.</param>
		/// <param name="serial">Serial number of the controller.</param>
		public static void Save(String file, ConfigurationParameter[] parameters, String password, UInt32 serial)
		{
			// If any of these parameters is missing or has another type, the header field falls
			// back to 0.
			ConfigurationParameter release = Array.Find(parameters, i => (i.Code == AdiParamCode.SwType));
			ConfigurationParameter software = Array.Find(parameters, i => (i.Code == AdiParamCode.SwVersionOptionConnect));
			ConfigurationParameter hardware = Array.Find(parameters, i => i.Code == AdiParamCode.HwVersionOptionConnect);

			// The format is always FORMAT_VERSION here, not a value taken from the parameters.
			Save(file, (SwType)(Byte)((release is ParameterEnumeration) ? (release as ParameterEnumeration).Number : 0), ConfigurationFile.FORMAT_VERSION, (software is ParameterUInt16Version) ? (software as ParameterUInt16Version).Value : (UInt16)0, (hardware is ParameterUInt16Version) ? (hardware as ParameterUInt16Version).Value : (UInt16)0, parameters, password, serial);
		}
		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// The header information is acquired from device configuration parameters.
		/// </summary>
		/// <param name="file">File to be written.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		/// <param name="password"> Password for accessing configuration parameter.</param>
		public static void Save(String file, ConfigurationParameter[] parameters, String password)
		{
			// The serial defaults to 0, which selects the key without a serial.
			Save(file, parameters, password, 0);
		}
		/// <summary>
		/// Creates a new file from configuration parameters with the SET CONFIG header and saves it to the specified file.
		/// The header information is acquired from device configuration parameters.
		/// </summary>
		/// <param name="file">File to be written.</param>
		/// <param name="parameters">Configuration parameter to write to the file.</param>
		public static void Save(String file, ConfigurationParameter[] parameters)
		{
			// No password and no serial are used.
			Save(file, parameters, null, 0);
		}
	}
}
