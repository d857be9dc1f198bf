/*
 * Declares P/Invoke access to the CAN functions of vxlapi.dll. Enums hold the status, bus,
 * hardware, event and flag codes, and the structs mirror the native configuration and event
 * layouts that the library fills or reads. The layouts must match the native ones byte for byte,
 * since the marshaller copies them field by field at fixed offsets. xlOpenPort yields the handle
 * that the channel, queue, transmit and receive calls take. Every call returns a VxlapiReturnCode
 * that Assert turns into an exception unless it is Ok.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// XLstatus; XL_SUCCESS is 0.
	/// </summary>
	enum VxlapiReturnCode : short {
		Ok = 0
	}

	/// <summary>
	/// XL_BUS_TYPE_*.
	/// </summary>
	enum VxlapiBusType : uint {
		Can = 0x00000001
	}

	/// <summary>
	/// XL_HWTYPE_*; Virtual is the driver's simulated channel.
	/// </summary>
	enum VxlapiHardwareType : byte {
		Virtual = 1
	}

	/// <summary>
	/// XLeventTag values of the events used.
	/// </summary>
	enum VxlapiMessageType : byte {
		ReceiveMessage = 1,
		ChipState = 4,
		TransmitMessage = 10
	}

	/// <summary>
	/// XL_CAN_MSG_FLAG_*.
	/// </summary>
	[Flags]
	enum VxlapiCanFlags : ushort {
		None = 0x0000,
		RemoteFrame = 0x0010
	}

	/// <summary>
	/// XL_CHIPSTAT_* in the busStatus byte of a chip state event.
	/// </summary>
	enum VxlapiBusState : byte {
		Off = 0x01,
		Passive = 0x02,
		Warning = 0x04,
		Active = 0x08
	}

	#endregion

	#region Structures

	/// <summary>
	/// XLbusParams with the CAN member of its 28-byte union.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct VxlapiBusParameters {
		public VxlapiBusType Bus;
		/// <summary>
		/// Bitrate through Raw fill the 28-byte union (4 + 5 + 7 + 1 + 11), which with the 4-byte
		/// Bus makes 32 bytes.
		/// </summary>
		public uint Bitrate;
		public byte Sjw;
		public byte Tseg1;
		public byte Tseg2;
		public byte Sam;
		public byte OutputMode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
		public byte[] Reserved;
		public byte CanOpMode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
		public byte[] Raw;
	}

	/// <summary>
	/// XLchannelConfig (packed to 1 in vxlapi.h).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	struct VxlapiChannelConfiguration {
		/// <summary>
		/// ByValTStr reads the 32 ANSI bytes as text ending at the first zero byte.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string Name;
		public VxlapiHardwareType ChannelType;
		public byte HardwareIndex;
		public byte HardwareChannel;
		public ushort TransceiverType;
		public ushort TransceiverState;
		public ushort ConfigError;
		public byte ChannelIndex;
		/// <summary>
		/// With Pack = 1 this 8-byte mask starts at offset 42 with no padding. Default alignment
		/// would move it to 48 and shift every field after it.
		/// </summary>
		public ulong ChannelMask;
		public uint ChannelCapabilities;
		public uint ChannelBusCapabilities;
		public byte IsOnBus;
		public uint ConnectedBusType;
		public VxlapiBusParameters BusOptions;
		public uint DoNotUse;
		public uint DriverVersion;
		public uint InterfaceVersion;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public uint[] RawData;
		public uint SerialNumber;
		public uint ArticleNumber;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string TransceiverName;
		public uint SpecialCabFlags;
		public uint DominantTimeout;
		public byte DominantRecessiveDelay;
		public byte RecessiveDominantDelay;
		public byte ConnectionInfo;
		public byte CurrentlyAvailableTimestamps;
		public ushort MinimalSupplyVoltage;
		public ushort MaximalSupplyVoltage;
		public uint MaximalBaudrate;
		public byte FpgaCoreCapabilities;
		public byte SpecialDeviceStatus;
		public ushort ChannelBusActiveCapabilities;
		public ushort BreakOffset;
		public ushort DelimiterOffset;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public uint[] Reserved;
	}

	/// <summary>
	/// XLdriverConfig with room for XL_CONFIG_MAX_CHANNELS (64) channels.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct VxlapiDriverConfiguration {
		/// <summary>
		/// The struct is 48 header bytes plus 64 channel entries of 227 bytes each, 14576 bytes in
		/// all, which xlGetDriverConfig fills through its ref argument.
		/// </summary>
		public uint DllVersion;
		public uint ChannelCount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public uint[] Reserved;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public VxlapiChannelConfiguration[] Channels;
	}

	/// <summary>
	/// s_xl_can_msg: identifier, flags, DLC and the eight data bytes in Frame. The 16-bit DLC is
	/// read and written as an int through Length.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct VxlapiCanMessage {
		/// <summary>
		/// Default alignment gives Identifier 0, Flags 4, dlc 6, Reserved1 8, Frame 16 and
		/// Reserved2 24, 32 bytes in all, the full size of the union.
		/// </summary>
		public uint Identifier;
		public VxlapiCanFlags Flags;
		private ushort dlc;
		/// <summary>
		/// Length is a property, so it adds nothing to the layout. Outside a checked context the
		/// setter keeps only the low 16 bits, so 65537 is stored as 1.
		/// </summary>
		public int Length { get { return dlc; } set { dlc = (ushort)value; } }
		public ulong Reserved1;
		/// <summary>
		/// The eight data bytes as one little-endian ulong: data bytes 0x11 0x22 become 0x2211,
		/// with data byte 0 in the lowest 8 bits.
		/// </summary>
		public ulong Frame;
		public ulong Reserved2;
	}

	/// <summary>
	/// s_xl_chip_state.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct VxlapiChipState {
		public VxlapiBusState State;
		public byte TransmitErrorCounter;
		public byte ReceiveErrorCounter;
	}

	/// <summary>
	/// The 32-byte tag data union of an event.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 32)]
	struct VxlapiBusMessageData {
		/// <summary>
		/// Can and Chip overlap at offset 0, so only the member matching the event's Type holds
		/// meaningful data. Reading Chip from a CAN event reinterprets its first three bytes.
		/// </summary>
		[FieldOffset(0)]
		public VxlapiCanMessage Can;
		[FieldOffset(0)]
		public VxlapiChipState Chip;
	}

	/// <summary>
	/// XLevent (48 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct VxlapiBusMessage {
		/// <summary>
		/// Fields sit at offsets 0, 1, 2, 4, 6, 7 and 8, and the 32-byte Data runs from 16 to 48.
		/// </summary>
		public VxlapiMessageType Type;
		public byte ChannelIndex;
		public ushort TransactionId;
		public ushort PortHandle;
		public byte Flags;
		public byte Reserved;
		public ulong TimeStamp;
		public VxlapiBusMessageData Data;
	}

	#endregion

	internal static class Vxlapi {
		public const string DLL_NAME = "vxlapi.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "xlOpenDriver")]
		public static extern VxlapiReturnCode xlOpenDriver();

		[DllImport(DLL_NAME, EntryPoint = "xlCloseDriver")]
		public static extern VxlapiReturnCode xlCloseDriver();

		[DllImport(DLL_NAME, EntryPoint = "xlGetDriverConfig")]
		public static extern VxlapiReturnCode xlGetDriverConfig(ref VxlapiDriverConfiguration configuration);

		/// <summary>
		/// application is passed as a pointer to the array's first element with no terminator
		/// added, so it must end in a zero byte. permission goes in and comes back by reference.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xlOpenPort")]
		public static extern VxlapiReturnCode xlOpenPort(out IntPtr handle, byte[] application,
			ulong access, ref ulong permission, uint queue, uint api, VxlapiBusType bus);

		[DllImport(DLL_NAME, EntryPoint = "xlClosePort")]
		public static extern VxlapiReturnCode xlClosePort(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "xlActivateChannel")]
		public static extern VxlapiReturnCode xlActivateChannel(IntPtr handle, ulong access, VxlapiBusType bus, uint flags);

		[DllImport(DLL_NAME, EntryPoint = "xlDeactivateChannel")]
		public static extern VxlapiReturnCode xlDeactivateChannel(IntPtr handle, ulong access);

		[DllImport(DLL_NAME, EntryPoint = "xlCanSetChannelBitrate")]
		public static extern VxlapiReturnCode xlCanSetChannelBitrate(IntPtr handle, ulong access, uint bitrate);

		[DllImport(DLL_NAME, EntryPoint = "xlCanSetChannelMode")]
		public static extern VxlapiReturnCode xlCanSetChannelMode(IntPtr handle, ulong access, int tx, int txrq);

		[DllImport(DLL_NAME, EntryPoint = "xlCanSetReceiveMode")]
		public static extern VxlapiReturnCode xlCanSetReceiveMode(IntPtr handle, byte errors, byte events);

		[DllImport(DLL_NAME, EntryPoint = "xlCanSetChannelAcceptance")]
		public static extern VxlapiReturnCode xlCanSetChannelAcceptance(IntPtr handle, ulong access, uint code, uint mask, uint range);

		[DllImport(DLL_NAME, EntryPoint = "xlCanAddAcceptanceRange")]
		public static extern VxlapiReturnCode xlCanAddAcceptanceRange(IntPtr handle, ulong access, uint first, uint last);

		[DllImport(DLL_NAME, EntryPoint = "xlCanRemoveAcceptanceRange")]
		public static extern VxlapiReturnCode xlCanRemoveAcceptanceRange(IntPtr handle, ulong access, uint first, uint last);

		[DllImport(DLL_NAME, EntryPoint = "xlFlushReceiveQueue")]
		public static extern VxlapiReturnCode xlFlushReceiveQueue(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "xlCanFlushTransmitQueue")]
		public static extern VxlapiReturnCode xlCanFlushTransmitQueue(IntPtr handle, ulong access);

		[DllImport(DLL_NAME, EntryPoint = "xlCanTransmit")]
		public static extern VxlapiReturnCode xlCanTransmit(IntPtr handle, ulong access, ref uint count, VxlapiBusMessage[] messages);

		[DllImport(DLL_NAME, EntryPoint = "xlGetReceiveQueueLevel")]
		public static extern VxlapiReturnCode xlGetReceiveQueueLevel(IntPtr handle, out uint count);

		/// <summary>
		/// [Out] makes the entries the library writes appear in the caller's array. count is passed
		/// by reference, in both directions.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xlReceive")]
		public static extern VxlapiReturnCode xlReceive(IntPtr handle, ref uint count, [Out] VxlapiBusMessage[] messages);

		#endregion

		/// <summary>
		/// Returns quietly on Ok. Any other code becomes an ErrorInfo exception carrying the text
		/// Localizer gives for that code.
		/// </summary>
		public static void Assert(VxlapiReturnCode code) {
			if(code != VxlapiReturnCode.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
