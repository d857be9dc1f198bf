namespace Selvinex.Common {
	// Bytes.cs

	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Runtime.InteropServices;

	internal static class Bytes {
		#region Methods
		/// <summary>
		/// Copies length bytes from offset into a new array; also called as data.Extract(...).
		/// </summary>
		public static Byte[] Extract(this Byte[] data, Int32 offset, Int32 length) {
			var result = new Byte[length];
			Buffer.BlockCopy(data, offset, result, 0, length);
			return result;
		}

		public static Byte[] Extract(Byte[] data, Int32 length) {
			return Extract(data, 0, length);
		}

		/// <summary>
		/// Returns the index where pattern starts, looking at the start positions start to
		/// start + amount - 1, or -1. The positions are clamped to the array, so a window that
		/// reaches past its end finds only patterns that lie wholly inside it.
		/// </summary>
		public static Int32 Search(Byte[] data, Byte[] pattern, Int32 start, Int32 amount) {
			var end = Math.Min((Int64) start + amount, (Int64) data.Length - pattern.Length + 1);
			for(var i = Math.Max(start, 0); i < end; i++)
				if(Identical(data, i, pattern, 0, pattern.Length))
					return i;

			return -1;
		}

		/// <summary>
		/// Joins the arrays in their order into a new one; a null array adds nothing.
		/// </summary>
		public static Byte[] Combine(this Byte[][] arrays) {
			var result = new List<Byte>();
			foreach(var array in arrays)
				if(array != null)
					result.AddRange(array);

			return result.ToArray();
		}

		public static Byte[] Combine(Byte[] first, params Byte[][] others) {
			var arrays = new List<Byte[]>(others);
			arrays.Insert(0, first);
			return Combine(arrays.ToArray());
		}

		/// <summary>
		/// Compares length bytes of both arrays from their offsets. False when either array is
		/// null or too short.
		/// </summary>
		public static Boolean Identical(Byte[] a, Int32 aOffset, Byte[] b, Int32 bOffset, Int32 length) {
			if(a == null || b == null || aOffset < 0 || bOffset < 0 || a.Length - aOffset < length || b.Length - bOffset < length)
				return false;

			for(var i = 0; i < length; i++)
				if(a[aOffset + i] != b[bOffset + i])
					return false;

			return true;
		}

		public static Boolean Identical(Byte[] a, Byte[] b, Int32 length) {
			return Identical(a, 0, b, 0, length);
		}

		/// <summary>
		/// True when both arrays hold the same bytes; a null array is identical to nothing.
		/// </summary>
		public static Boolean Identical(Byte[] a, Byte[] b) {
			return a != null && b != null && a.Length == b.Length && Identical(a, 0, b, 0, a.Length);
		}

		/// <summary>
		/// CRC-16/CCITT-FALSE: polynomial 0x1021, initial value 0xFFFF, no reflection, no final
		/// xor ("123456789" gives 0x29B1).
		/// </summary>
		public static UInt16 Crc16(Byte[] data, Int32 offset, Int32 length) {
			UInt16 crc = 0xFFFF;
			for(var i = offset; i < offset + length; i++) {
				crc ^= (UInt16) (data[i] << 8);
				for(var bit = 0; bit < 8; bit++)
					crc = (crc & 0x8000) != 0 ? (UInt16) ((crc << 1) ^ 0x1021) : (UInt16) (crc << 1);
			}

			return crc;
		}

		/// <summary>
		/// The marshalled bytes of a structure, in its declared layout.
		/// </summary>
		public static Byte[] FromStructure(Object structure) {
			var result = new Byte[Marshal.SizeOf(structure)];
			var pointer = Marshal.AllocHGlobal(result.Length);
			try {
				Marshal.StructureToPtr(structure, pointer, false);
				Marshal.Copy(pointer, result, 0, result.Length);
			}
			finally {
				Marshal.FreeHGlobal(pointer);
			}

			return result;
		}

		/// <summary>
		/// Builds a structure of the given type from its marshalled bytes at offset; the data must
		/// hold the whole structure.
		/// </summary>
		public static Object ToStructure(Byte[] data, Int32 offset, Type type) {
			var size = Marshal.SizeOf(type);
			var pointer = Marshal.AllocHGlobal(size);
			try {
				Marshal.Copy(data, offset, pointer, size);
				return Marshal.PtrToStructure(pointer, type);
			}
			finally {
				Marshal.FreeHGlobal(pointer);
			}
		}

		public static Object ToStructure(Byte[] data, Type type) {
			return ToStructure(data, 0, type);
		}

		/// <summary>
		/// Splits the data at each occurrence of separator, which is not part of the pieces. Empty
		/// pieces are kept only when empty is true.
		/// </summary>
		public static Byte[][] Split(Byte[] data, Byte[] separator, Boolean empty) {
			var result = new List<Byte[]>();
			var start = 0;
			for(var i = 0; i <= data.Length; ) {
				if(i == data.Length || Identical(data, i, separator, 0, separator.Length)) {
					if(empty || i > start)
						result.Add(Extract(data, start, i - start));
					i += (i == data.Length) ? 1 : separator.Length;
					start = i;
				}
				else
					i++;
			}

			return result.ToArray();
		}

		/// <summary>
		/// Swaps the two bytes of each pair, e.g. 01 02 03 04 gives 02 01 04 03; an odd last byte
		/// stays.
		/// </summary>
		public static Byte[] SwapPairs(Byte[] data) {
			var result = (Byte[]) data.Clone();
			for(var i = 0; i + 1 < result.Length; i += 2) {
				result[i] = data[i + 1];
				result[i + 1] = data[i];
			}

			return result;
		}

		/// <summary>
		/// Reads the form BitConverter.ToString writes, e.g. "01-A0-FF"; an empty text gives no
		/// bytes.
		/// </summary>
		public static Byte[] Parse(String text) {
			var words = text.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
			return Array.ConvertAll(words, i => Byte.Parse(i.Trim(), NumberStyles.HexNumber));
		}
		#endregion
	}
}
