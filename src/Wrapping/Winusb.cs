/*
 * Declares the WinUSB entry points together with the enums and structures they exchange.
 * WinUsb_Initialize turns a device handle into a WinUSB handle, which every other call takes until
 * WinUsb_Free releases it. WinUsb_QueryInterfaceSettings reports how many endpoints an alternate
 * setting has. WinUsb_QueryPipe, called with an index below that count, yields each pipe's Id, and
 * that Id is the pipe argument of WinUsb_SetPipePolicy, WinUsb_ReadPipe and WinUsb_WritePipe.
 */
using System;
using System.Runtime.InteropServices;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// USB descriptor types of WinUsb_GetDescriptor.
	/// </summary>
	enum WinusbDescriptorType : byte {
		DEVICE = 0x01,
		/// <summary>
		/// A STRING request uses the index byte for the string number and a language ID, while a
		/// DEVICE request is read into WinusbDeviceDescriptor.
		/// </summary>
		STRING = 0x03
	}

	/// <summary>
	/// USBD_PIPE_TYPE.
	/// </summary>
	enum WinusbPipeType : int {
		/// <summary>
		/// Matches UsbdPipeTypeBulk, which follows control (0), isochronous (1) and precedes
		/// interrupt (3).
		/// </summary>
		Bulk = 2
	}

	/// <summary>
	/// Pipe policies of WinUsb_SetPipePolicy.
	/// </summary>
	enum WinusbPolicyType : uint {
		/// <summary>
		/// PIPE_TRANSFER_TIMEOUT takes a four-byte millisecond count, and 0 means no timeout;
		/// RAW_IO takes a one-byte boolean.
		/// </summary>
		PipeTransferTimeout = 0x03,
		RawIo = 0x07
	}

	#endregion

	#region Structures

	/// <summary>
	/// USB_DEVICE_DESCRIPTOR as the device sends it (18 bytes, no padding).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct WinusbDeviceDescriptor {
		public byte Length;
		public byte DescriptorType;
		/// <summary>
		/// BCD, so USB 2.0 reads 0x0200.
		/// </summary>
		public ushort UsbVersion;
		public byte DeviceClass;
		public byte DeviceSubClass;
		public byte DeviceProtocol;
		public byte MaxPacketSize0;
		public ushort VendorId;
		public ushort ProductId;
		public ushort DeviceVersion;
		public byte ManufacturerStringIndex;
		public byte ProductStringIndex;
		public byte SerialStringIndex;
		public byte NumConfigurations;
	}

	/// <summary>
	/// USB_INTERFACE_DESCRIPTOR (9 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct WinusbInterfaceDescriptor {
		public byte Length;
		public byte DescriptorType;
		public byte InterfaceNumber;
		public byte AlternateSetting;
		/// <summary>
		/// The number of pipes WinUsb_QueryPipe accepts for this setting, indexed 0 to EndPoints -
		/// 1.
		/// </summary>
		public byte EndPoints;
		public byte InterfaceClass;
		public byte InterfaceSubClass;
		public byte InterfaceProtocol;
		public byte InterfaceString;
	}

	/// <summary>
	/// WINUSB_PIPE_INFORMATION; an Id from 0x80 up is an IN pipe.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct WinusbPipeInformation {
		public WinusbPipeType Type;
		/// <summary>
		/// Bit 7 gives the direction: 0x81 is IN endpoint 1, 0x01 is OUT endpoint 1.
		/// </summary>
		public byte Id;
		public ushort MaxPacketSize;
		public byte Interval;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for WinUSB. SetLastError lets callers read
	/// Marshal.GetLastWin32Error after a call that returned false.
	/// </summary>
	internal static class Winusb {
		public const string DLL_NAME = "winusb.dll";

		#region Procedures

		/// <summary>
		/// The usb handle returned here must go to WinUsb_Free once it is no longer needed.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "WinUsb_Initialize", SetLastError = true)]
		public static extern bool WinUsb_Initialize(IntPtr device, out IntPtr usb);

		[DllImport(DLL_NAME, EntryPoint = "WinUsb_Free", SetLastError = true)]
		public static extern bool WinUsb_Free(IntPtr usb);

		[DllImport(DLL_NAME, EntryPoint = "WinUsb_GetDescriptor", SetLastError = true)]
		public static extern bool WinUsb_GetDescriptor(IntPtr usb, WinusbDescriptorType type, byte index, ushort language, byte[] buffer, int length, out int transferred);

		[DllImport(DLL_NAME, EntryPoint = "WinUsb_QueryInterfaceSettings", SetLastError = true)]
		public static extern bool WinUsb_QueryInterfaceSettings(IntPtr usb, byte alternate, out WinusbInterfaceDescriptor descriptor);

		[DllImport(DLL_NAME, EntryPoint = "WinUsb_QueryPipe", SetLastError = true)]
		public static extern bool WinUsb_QueryPipe(IntPtr usb, byte alternate, byte index, out WinusbPipeInformation information);

		/// <summary>
		/// value holds length bytes of the policy, for example four bytes of a uint for the timeout
		/// or one byte for raw I/O.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "WinUsb_SetPipePolicy", SetLastError = true)]
		public static extern bool WinUsb_SetPipePolicy(IntPtr usb, byte pipe, WinusbPolicyType policy, uint length, byte[] value);

		/// <summary>
		/// With IntPtr.Zero as overlapped the call blocks until it completes or the pipe timeout
		/// expires, and transferred may come back smaller than length.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "WinUsb_ReadPipe", SetLastError = true)]
		public static extern bool WinUsb_ReadPipe(IntPtr usb, byte pipe, byte[] buffer, int length, out int transferred, IntPtr overlapped);

		[DllImport(DLL_NAME, EntryPoint = "WinUsb_WritePipe", SetLastError = true)]
		public static extern bool WinUsb_WritePipe(IntPtr usb, byte pipe, byte[] buffer, int length, out int transferred, IntPtr overlapped);

		#endregion
	}
}
