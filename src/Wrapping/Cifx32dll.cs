/*
 * Declares the managed side of the cifX device API: result codes, the marshaled driver, channel
 * and packet structures, and the native entry points. A handle from xDriverOpen is passed to the
 * driver-level calls and to xChannelOpen. The channel handle that xChannelOpen returns is then
 * passed to every xChannel call until xChannelClose. Both handles are opaque IntPtr values owned
 * by the native side. Each entry returns a Cifx32dllReturnCode instead of throwing, so callers
 * route results through Assert.
 */
using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// cifX API results (cifXErrors.h).
	/// </summary>
	enum Cifx32dllReturnCode : uint {
		DevNoError = 0x00000000,
		/// <summary>
		/// Both error values exceed int.MaxValue, which is why the enum needs the uint base.
		/// </summary>
		DevGetNoPacket = 0x800C0019,
		DevNoComFlag = 0x800C0021
	}

	#endregion

	#region Structures

	/// <summary>
	/// DRIVER_INFORMATION of xDriverGetInformation.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	struct Cifx32dllDriverInfo {
		/// <summary>
		/// ByValTStr with the Ansi character set marshals a fixed 32-byte inline array, and the
		/// managed string ends at the first null byte.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string DriverVersion;
		public uint BoardCount;
	}

	/// <summary>
	/// CHANNEL_INFORMATION of xDriverEnumChannels.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	struct Cifx32dllChannelInfo {
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string BoardName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string BoardAlias;
		public uint DeviceNumber;
		public uint SerialNumber;
		public ushort FirmwareMajorVersion;
		public ushort FirmwareMinorVersion;
		public ushort FirmwareBuild;
		public ushort FirmwareRevision;
		/// <summary>
		/// With Pack = 1, this length byte and the 63-byte name fill exactly 64 bytes, so
		/// FirmwareYear follows with no padding; changing either size shifts every later field.
		/// </summary>
		public byte FirmwareNameLength;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 63)]
		public string FirmwareName;
		public ushort FirmwareYear;
		public byte FirmwareMonth;
		public byte FirmwareDay;
		public uint ChannelError;
		public uint OpenCount;
		public uint PutPacketCount;
		public uint GetPacketCount;
		public uint MailboxSize;
		public uint InputAreaCount;
		public uint OutputAreaCount;
		public uint HandshakeSize;
		public uint NetxFlags;
		public uint HostFlags;
		public uint HostCosFlags;
		public uint DeviceCosFlags;
	}

	/// <summary>
	/// CIFX_PACKET: the ten 32-bit header words and up to 1556 data bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cifx32dllPacket {
		/// <summary>
		/// Ten 4-byte header fields make a 40-byte header, so the marshaled packet is 40 + 1556 =
		/// 1596 bytes.
		/// </summary>
		public int Destination;
		public int Source;
		public int DestinationId;
		public int SourceId;
		public int DataLength;
		public int Id;
		public int State;
		public int Command;
		public int Extension;
		public int Routing;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1556)]
		public byte[] Data;

		/// <summary>
		/// Calling this() zeroes DestinationId, SourceId, State, Extension and Routing before the
		/// chosen fields are set. DataLength is the caller's byte count, not the 1556-byte
		/// capacity. Data longer than 1556 bytes makes BlockCopy throw ArgumentException, and null
		/// data throws on data.Length before any copy.
		/// </summary>
		public Cifx32dllPacket(int destination, int source, int id, int command, byte[] data) : this() {
			Destination = destination;
			Source = source;
			Id = id;
			Command = command;
			DataLength = data.Length;
			Data = new byte[1556];
			Buffer.BlockCopy(data, 0, Data, 0, data.Length);
		}
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the Hilscher cifX API.
	/// </summary>
	internal static class Cifx32dll {
		public const string DLL_NAME = "cifX32DLL.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "xDriverOpen")]
		public static extern Cifx32dllReturnCode xDriverOpen(out IntPtr driver);

		[DllImport(DLL_NAME, EntryPoint = "xDriverClose")]
		public static extern Cifx32dllReturnCode xDriverClose(IntPtr driver);

		[DllImport(DLL_NAME, EntryPoint = "xDriverGetInformation")]
		public static extern Cifx32dllReturnCode xDriverGetInformation(IntPtr driver, int size, out Cifx32dllDriverInfo info);

		[DllImport(DLL_NAME, EntryPoint = "xDriverEnumChannels")]
		public static extern Cifx32dllReturnCode xDriverEnumChannels(IntPtr driver, int board, int channel, int size, out Cifx32dllChannelInfo info);

		/// <summary>
		/// The board name is passed as an ANSI string, and handle receives the channel handle that
		/// the xChannel calls take.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xChannelOpen", CharSet = CharSet.Ansi)]
		public static extern Cifx32dllReturnCode xChannelOpen(IntPtr driver, string board, uint channel, out IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "xChannelClose")]
		public static extern Cifx32dllReturnCode xChannelClose(IntPtr channel);

		[DllImport(DLL_NAME, EntryPoint = "xChannelHostState")]
		public static extern Cifx32dllReturnCode xChannelHostState(IntPtr channel, uint command, out int state, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelConfigLock")]
		public static extern Cifx32dllReturnCode xChannelConfigLock(IntPtr channel, uint command, out int state, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelReset")]
		public static extern Cifx32dllReturnCode xChannelReset(IntPtr channel, uint mode, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelBusState")]
		public static extern Cifx32dllReturnCode xChannelBusState(IntPtr channel, uint command, out int state, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelIOWrite")]
		public static extern Cifx32dllReturnCode xChannelIOWrite(IntPtr channel, uint area, int offset, int length, byte[] data, uint timeout);

		/// <summary>
		/// [Out] makes the marshaler copy the bytes read back into the caller's array.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xChannelIORead")]
		public static extern Cifx32dllReturnCode xChannelIORead(IntPtr channel, uint area, int offset, int length, [Out] byte[] data, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelPutPacket")]
		public static extern Cifx32dllReturnCode xChannelPutPacket(IntPtr channel, ref Cifx32dllPacket packet, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "xChannelGetPacket")]
		public static extern Cifx32dllReturnCode xChannelGetPacket(IntPtr channel, int size, out Cifx32dllPacket packet, uint timeout);

		#endregion

		/// <summary>
		/// Any code other than DevNoError becomes an ErrorInfo carrying the localized text for that
		/// code.
		/// </summary>
		public static void Assert(Cifx32dllReturnCode code) {
			// Every non-zero code throws, DevGetNoPacket and DevNoComFlag included. A caller that
			// expects those codes as ordinary outcomes has to compare the code itself before
			// calling Assert.
			if(code != Cifx32dllReturnCode.DevNoError) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
