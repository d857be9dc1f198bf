/*
 * Mirrors the eight-byte USB control setup packet, with fields at offsets 0, 1, 2, 4 and 6, no
 * padding, and one constructor setting them all.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Selvinex.Wrapping {
	#region Structures

	[StructLayout(LayoutKind.Sequential)]
	struct WinusbSetupPacket {
		public byte Type;
		public byte Request;
		public ushort Value;
		public ushort Index;
		public ushort Length;

		public WinusbSetupPacket(byte type, byte request, ushort value, ushort index, ushort length) : this() {
			Type = type;
			Request = request;
			Value = value;
			Index = index;
			Length = length;
		}
	}

	#endregion
}
