using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	/// <summary>
	/// P/Invoke declarations for the FTDI D2XX driver (ftd2xx.dll). Each entry returns a
	/// Ftd2xxReturnCode (FT_STATUS) instead of throwing, so every result has to be checked, for
	/// example through Assert.
	/// </summary>
	internal static class Ftd2xx {
		/// <summary>
		/// The DLL is loaded on the first call, so a missing ftd2xx.dll shows up then as
		/// DllNotFoundException, not at startup.
		/// </summary>
		public const string DLL_NAME = "ftd2xx.dll";

		#region Procedures

		/// <summary>
		/// Builds the driver's device information list and returns the number of devices in it.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_CreateDeviceInfoList")]
		public static extern Ftd2xxReturnCode FT_CreateDeviceInfoList(out uint count);

		/// <summary>
		/// Copies the list built by FT_CreateDeviceInfoList into devices; count comes back as the
		/// number of nodes written.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_GetDeviceInfoList")]
		public static extern Ftd2xxReturnCode FT_GetDeviceInfoList(out Ftd2xxDeviceList devices, out uint count);

		/// <summary>
		/// index is the position in the device information list.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_Open")]
		public static extern Ftd2xxReturnCode FT_Open(int index, out IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "FT_Close")]
		public static extern Ftd2xxReturnCode FT_Close(IntPtr handle);

		/// <summary>
		/// mask: 0x1 purges the receive buffer, 0x2 the transmit buffer.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_Purge")]
		public static extern Ftd2xxReturnCode FT_Purge(IntPtr handle, uint mask);

		[DllImport(DLL_NAME, EntryPoint = "FT_Write")]
		public static extern Ftd2xxReturnCode FT_Write(IntPtr handle, byte[] data, int length, out uint written);

		/// <summary>
		/// Number of received bytes waiting to be read.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_GetQueueStatus")]
		public static extern Ftd2xxReturnCode FT_GetQueueStatus(IntPtr handle, out uint count);

		/// <summary>
		/// [Out] makes the marshaler copy the received bytes back into the caller's array.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_Read")]
		public static extern Ftd2xxReturnCode FT_Read(IntPtr handle, [Out] byte[] data, uint length, out uint read);

		[DllImport(DLL_NAME, EntryPoint = "FT_SetBaudRate")]
		public static extern Ftd2xxReturnCode FT_SetBaudRate(IntPtr handle, uint rate);

		/// <summary>
		/// bits: 7 or 8; stop: 0 = one, 2 = two stop bits; parity: 0 = none, 1 odd, 2 even, 3 mark, 4 space.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_SetDataCharacteristics")]
		public static extern Ftd2xxReturnCode FT_SetDataCharacteristics(IntPtr handle, byte bits, byte stop, byte parity);

		/// <summary>
		/// Read and write timeouts in milliseconds.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_SetTimeouts")]
		public static extern Ftd2xxReturnCode FT_SetTimeouts(IntPtr handle, uint read, uint write);

		/// <summary>
		/// The string pointers in eeprom must point to caller buffers (32, 16, 64, 16 bytes).
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "FT_EE_Read")]
		public static extern Ftd2xxReturnCode FT_EE_Read(IntPtr handle, ref Ftd2xxEepromData eeprom);

		[DllImport(DLL_NAME, EntryPoint = "FT_EE_Program")]
		public static extern Ftd2xxReturnCode FT_EE_Program(IntPtr handle, ref Ftd2xxEepromData eeprom);

		#endregion

		/// <summary>
		/// Any code other than Ok becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(Ftd2xxReturnCode code) {
			if(code != Ftd2xxReturnCode.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}

	/// <summary>
	/// FT_STATUS values.
	/// </summary>
	internal enum Ftd2xxReturnCode : uint {
		Ok = 0,
		InvalidHandle = 1,
		DeviceNotFound = 2,
		DeviceNotOpened = 3,
		IoError = 4,
		InsufficientResources = 5,
		InvalidParameter = 6,
		InvalidBaudRate = 7,
		DeviceNotOpenedForErase = 8,
		DeviceNotOpenedForWrite = 9,
		FailedToWriteDevice = 10,
		EepromReadFailed = 11,
		EepromWriteFailed = 12,
		EepromEraseFailed = 13,
		EepromNotPresent = 14,
		EepromNotProgrammed = 15,
		InvalidArgs = 16,
		NotSupported = 17,
		OtherError = 18,
		DeviceListNotReady = 19
	}

	/// <summary>
	/// FT_DEVICE values (chip type of a device information node).
	/// </summary>
	internal enum Ftd2xxDeviceType : uint {
		BM = 0,
		AM = 1,
		FT100AX = 2,
		Unknown = 3,
		FT2232C = 4,
		FT232R = 5,
		FT2232H = 6,
		FT4232H = 7,
		FT232H = 8,
		XSeries = 9
	}

	/// <summary>
	/// FT_DEVICE_LIST_INFO_NODE.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	internal struct Ftd2xxDeviceListNode {
		public uint Flags;
		public Ftd2xxDeviceType Chip;
		/// <summary>
		/// Vendor identifier in the high 16 bits, product identifier in the low 16 bits.
		/// </summary>
		public uint Id;
		public uint LocId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string Serial;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string Description;
		public IntPtr Handle;
	}

	/// <summary>
	/// The array of nodes FT_GetDeviceInfoList fills; the driver writes one node per device, so
	/// no more than MAX_DEVICES devices may be attached.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct Ftd2xxDeviceList {
		public const int MAX_DEVICES = 32;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_DEVICES)]
		public Ftd2xxDeviceListNode[] Devices;
	}

	/// <summary>
	/// FT_PROGRAM_DATA up to the FT232R extensions (Version 2).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct Ftd2xxEepromData {
		public uint Signature1;
		public uint Signature2;
		public uint Version;
		public ushort VendorID;
		public ushort ProductID;
		public IntPtr Manufacturer;
		public IntPtr ManufacturerID;
		public IntPtr Description;
		public IntPtr SerialNumber;
		public ushort MaxPower;
		public ushort PnP;
		public ushort SelfPowered;
		public ushort RemoteWakeup;
		// Rev4 (FT232B) extensions
		public byte Rev4;
		public byte IsoIn;
		public byte IsoOut;
		public byte PullDownEnable;
		public byte SerNumEnable;
		public byte USBVersionEnable;
		public ushort USBVersion;
		// Rev5 (FT2232) extensions
		public byte Rev5;
		public byte IsoInA;
		public byte IsoInB;
		public byte IsoOutA;
		public byte IsoOutB;
		public byte PullDownEnable5;
		public byte SerNumEnable5;
		public byte USBVersionEnable5;
		public ushort USBVersion5;
		public byte AIsHighCurrent;
		public byte BIsHighCurrent;
		public byte IFAIsFifo;
		public byte IFAIsFifoTar;
		public byte IFAIsFastSer;
		public byte AIsVCP;
		public byte IFBIsFifo;
		public byte IFBIsFifoTar;
		public byte IFBIsFastSer;
		public byte BIsVCP;
		// Rev6 (FT232R) extensions
		public byte UseExtOsc;
		public byte HighDriveIOs;
		public byte EndpointSize;
		public byte PullDownEnableR;
		public byte SerNumEnableR;
		public byte InvertTXD;
		public byte InvertRXD;
		public byte InvertRTS;
		public byte InvertCTS;
		public byte InvertDTR;
		public byte InvertDSR;
		public byte InvertDCD;
		public byte InvertRI;
		public byte Cbus0;
		public byte Cbus1;
		public byte Cbus2;
		public byte Cbus3;
		public byte Cbus4;
		public byte RIsD2XX;
	}
}
