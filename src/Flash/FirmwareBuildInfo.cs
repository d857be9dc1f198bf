/*
 * Decodes a fixed-layout build record embedded in a firmware byte image between two ASCII
 * signatures. Find locates the start signature, confirms the end signature lies exactly
 * DATA_LENGTH bytes past it, and wraps the match. The properties then read fields at fixed offsets
 * from the byte after the start signature, in the caller's own array.
 */
using System;
using System.Text;

using Selvinex.Common;

namespace Selvinex.Flash {
	internal partial class FirmwareBuildInfo {
		private const string START_SIGN = "IdlB";
		private const string END_SIGN = "IBoE";

		/// <summary>
		/// Bytes from the end of the start signature to the end signature; all field offsets fall
		/// inside this span.
		/// </summary>
		private const byte DATA_LENGTH = 232;

		// source data
		private byte[] sourceData;
		public byte[] SourceData { get { return sourceData; } private set { sourceData = value; } }

		// source offset
		private int sourceOffset;
		public int SourceOffset { get { return sourceOffset; } private set { sourceOffset = value; } }

		public uint Crc32 {
			get { return BitConverter.ToUInt32(SourceData, SourceOffset); }
			set {
				byte[] bytes = BitConverter.GetBytes(value);
				Buffer.BlockCopy(bytes, 0, SourceData, SourceOffset, 4);
			}
		}
		public uint MajorVersion { get { return BitConverter.ToUInt32(SourceData, SourceOffset +  8); } }
		public uint MinorVersion { get { return BitConverter.ToUInt32(SourceData, SourceOffset + 12); } }
		public uint BuildNumber { get { return BitConverter.ToUInt32(SourceData, SourceOffset + 16); } }
		public uint RevisionNumber { get { return BitConverter.ToUInt32(SourceData, SourceOffset + 20); } }
		public uint CompilerVersion { get { return BitConverter.ToUInt32(SourceData, SourceOffset + 24); } }
		/// <summary>
		/// Swaps the two halves of bytes 28 to 31, so stored bytes A B C D decode as C D A B.
		/// </summary>
		public string SoftwareType {
			get {
				return Strings.FromNullTerminated(new byte[4]{
					SourceData[SourceOffset + 30],
					SourceData[SourceOffset + 31],
					SourceData[SourceOffset + 28],
					SourceData[SourceOffset + 29]
				}).Trim();
			}
		}
		public string CompileTime { get { return GetString( 34, 18); } }
		public string CompileDate { get { return GetString( 52, 24); } }
		public string BuildDescriptor { get { return GetString( 76, 32); } }
		public string BuildHost { get { return GetString(108, 24); } }
		public string BuildUser { get { return GetString(132, 24); } }

		public FirmwareBuildInfo(byte[] data, int offset) {
			SourceData = data;
			SourceOffset = offset;
		}

		// Looks for the build info in the specified data from index start onwards and moves towards amount.
		// If the build info was found it returns the instance.
		public static bool Find(Byte[] data, int start, int amount, out FirmwareBuildInfo result) {
			result = null;

			int index = 0;
			while ((index = Bytes.Search(data, Encoding.ASCII.GetBytes(START_SIGN), start, amount)) >= 0) {
				index += START_SIGN.Length;
				// Needs room for the 232-byte record plus the 4-byte end signature before the end
				// check runs.
				if (data.Length - index >= (DATA_LENGTH + END_SIGN.Length)) {
					if (Bytes.Identical(data, index + DATA_LENGTH, Encoding.ASCII.GetBytes(END_SIGN), 0, END_SIGN.Length)) {
						result = new FirmwareBuildInfo(data, index); return true;
					}
				}
				// Advances past the rejected signature and shrinks amount by the same distance, so
				// the next search skips this match.
				amount -= index - start; start = index;
			} return false;
		}

		private string GetString(int offset, int length) {
			// A 16-bit value of 1 at offset 32 selects Unicode decoding for all string fields.
			return (BitConverter.ToUInt16(SourceData, SourceOffset + 32) == 1) ? Strings.FromUnicode(SourceData, SourceOffset + offset, length) : Strings.FromNullTerminated(SourceData, SourceOffset + offset, length);
		}
	}
}
