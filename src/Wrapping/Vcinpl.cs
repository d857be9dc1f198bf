using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// HRESULT codes of the VCI (vcierr.h).
	/// </summary>
	enum VcinplReturnCode : uint {
		Ok = 0x00000000,
		ReceiveQueueEmpty = 0xE0010012
	}

	/// <summary>
	/// CAN_MSGTYPE_* of a received message.
	/// </summary>
	enum VcinplMessageType : byte {
		Data = 0,
		Status = 3
	}

	/// <summary>
	/// CAN_STATUS_* bits of a status message's first data byte.
	/// </summary>
	[Flags]
	enum VcinplCanStatus : byte {
		ErrorLimit = 0x04,
		BusOff = 0x08
	}

	#endregion

	#region Structures

	/// <summary>
	/// VCIDEVICEINFO; only the object identifier is read.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	struct VcinplDeviceInfo {
		public long VciObjectId;
		public Guid DeviceClass;
		public byte DriverMajorVersion;
		public byte DriverMinorVersion;
		public ushort DriverBuildVersion;
		public byte HardwareBranchVersion;
		public byte HardwareMajorVersion;
		public byte HardwareMinorVersion;
		public byte HardwareBuildVersion;
		public Guid UniqueHardwareId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Description;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 126)]
		public string Manufacturer;
		public ushort DriverReleaseVersion;
	}

	/// <summary>
	/// CANMSG: time stamp, identifier, the four CANMSGINFO bytes and eight data bytes. Flags holds
	/// the DLC in bits 0-3, RTR in bit 6 and EXT in bit 7.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct VcinplCanMessage {
		public uint Time;
		public uint Identifier;
		public VcinplMessageType Type;
		public byte Reserved;
		public byte Flags;
		public byte Accept;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Data;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the IXXAT VCI C API.
	/// </summary>
	internal static class Vcinpl {
		public const string DLL_NAME = "vcinpl.dll";

		/// <summary>
		/// CAN_OPMODE_STANDARD of canControlInitialize.
		/// </summary>
		public const byte OPMODE_STANDARD = 0x01;

		/// <summary>
		/// Remote transmission request bit of VcinplCanMessage.Flags.
		/// </summary>
		public const byte FLAG_RTR = 0x40;

		/// <summary>
		/// CAN_ACC_CODE_NONE and CAN_ACC_MASK_NONE: an acceptance filter that lets nothing pass.
		/// </summary>
		public const uint ACC_CODE_NONE = 0x80000000;
		public const uint ACC_MASK_NONE = 0xFFFFFFFF;

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "vciEnumDeviceOpen")]
		public static extern VcinplReturnCode vciEnumDeviceOpen(out IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "vciEnumDeviceNext")]
		public static extern VcinplReturnCode vciEnumDeviceNext(IntPtr handle, out VcinplDeviceInfo info);

		[DllImport(DLL_NAME, EntryPoint = "vciEnumDeviceClose")]
		public static extern VcinplReturnCode vciEnumDeviceClose(IntPtr handle);

		/// <summary>
		/// The VCIID is passed by reference as the 64-bit value it is.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "vciDeviceOpen")]
		public static extern VcinplReturnCode vciDeviceOpen(ref long id, out IntPtr device);

		[DllImport(DLL_NAME, EntryPoint = "vciDeviceClose")]
		public static extern VcinplReturnCode vciDeviceClose(IntPtr device);

		[DllImport(DLL_NAME, EntryPoint = "canControlOpen")]
		public static extern VcinplReturnCode canControlOpen(IntPtr device, uint number, out IntPtr control);

		[DllImport(DLL_NAME, EntryPoint = "canControlInitialize")]
		public static extern VcinplReturnCode canControlInitialize(IntPtr control, byte mode, byte btr0, byte btr1);

		[DllImport(DLL_NAME, EntryPoint = "canControlSetAccFilter")]
		public static extern VcinplReturnCode canControlSetAccFilter(IntPtr control, int extended, uint code, uint mask);

		[DllImport(DLL_NAME, EntryPoint = "canControlAddFilterIds")]
		public static extern VcinplReturnCode canControlAddFilterIds(IntPtr control, int extended, uint code, uint mask);

		[DllImport(DLL_NAME, EntryPoint = "canControlStart")]
		public static extern VcinplReturnCode canControlStart(IntPtr control, int start);

		[DllImport(DLL_NAME, EntryPoint = "canControlClose")]
		public static extern VcinplReturnCode canControlClose(IntPtr control);

		[DllImport(DLL_NAME, EntryPoint = "canChannelOpen")]
		public static extern VcinplReturnCode canChannelOpen(IntPtr device, uint number, int exclusive, out IntPtr channel);

		[DllImport(DLL_NAME, EntryPoint = "canChannelInitialize")]
		public static extern VcinplReturnCode canChannelInitialize(IntPtr channel, ushort rxSize, ushort rxThreshold, ushort txSize, ushort txThreshold);

		[DllImport(DLL_NAME, EntryPoint = "canChannelActivate")]
		public static extern VcinplReturnCode canChannelActivate(IntPtr channel, int enable);

		[DllImport(DLL_NAME, EntryPoint = "canChannelPeekMessage")]
		public static extern VcinplReturnCode canChannelPeekMessage(IntPtr channel, out VcinplCanMessage message);

		[DllImport(DLL_NAME, EntryPoint = "canChannelPostMessage")]
		public static extern VcinplReturnCode canChannelPostMessage(IntPtr channel, ref VcinplCanMessage message);

		[DllImport(DLL_NAME, EntryPoint = "canChannelClose")]
		public static extern VcinplReturnCode canChannelClose(IntPtr channel);

		#endregion

		/// <summary>
		/// Any code other than Ok becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(VcinplReturnCode code) {
			if(code != VcinplReturnCode.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
