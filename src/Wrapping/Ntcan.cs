using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// NTCAN_RESULT; NTCAN_SUCCESS is 0.
	/// </summary>
	enum NtcanReturnCode : int {
		Success = 0
	}

	/// <summary>
	/// NTCAN_BAUD_* table indices of canSetBaudrate.
	/// </summary>
	enum NtcanBaudrateCode : uint {
		Bit1000000 = 0,
		Bit500000 = 2,
		Bit250000 = 4,
		Bit125000 = 6,
		Bit100000 = 7,
		Bit50000 = 9
	}

	/// <summary>
	/// NTCAN_IOCTL_* codes of canIoctl.
	/// </summary>
	enum NtcanIoctlCode : uint {
		FlushRxFifo = 0x0001,
		GetRxMsgCount = 0x0002
	}

	#endregion

	#region Structures

	/// <summary>
	/// CMSG: identifier, length byte (DLC in bits 0-3, RTR in bit 4), lost count, two reserved
	/// bytes and the eight data bytes in Frame.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct NtcanCanMessage {
		public uint Identifier;
		public byte Flags;
		public byte Lost;
		public ushort Reserved;
		public ulong Frame;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for esd's NTCAN API. NTCAN_HANDLE is a 32-bit value, carried here in
	/// an IntPtr.
	/// </summary>
	internal static class Ntcan {
		public const string DLL_NAME = "ntcan.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "canOpen")]
		public static extern NtcanReturnCode canOpen(int net, uint flags, int txQueue, int rxQueue, int txTimeout, int rxTimeout, out IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "canClose")]
		public static extern NtcanReturnCode canClose(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "canSetBaudrate")]
		public static extern NtcanReturnCode canSetBaudrate(IntPtr handle, NtcanBaudrateCode baud);

		[DllImport(DLL_NAME, EntryPoint = "canIdAdd")]
		public static extern NtcanReturnCode canIdAdd(IntPtr handle, uint id);

		/// <summary>
		/// For codes that take no argument; pass null.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "canIoctl")]
		public static extern NtcanReturnCode canIoctl(IntPtr handle, NtcanIoctlCode code, byte[] argument);

		[DllImport(DLL_NAME, EntryPoint = "canIoctl")]
		public static extern NtcanReturnCode canIoctl(IntPtr handle, NtcanIoctlCode code, out int argument);

		/// <summary>
		/// count goes in as the number of messages offered and comes out as the number sent.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "canWrite")]
		public static extern NtcanReturnCode canWrite(IntPtr handle, NtcanCanMessage[] messages, ref int count, IntPtr overlapped);

		/// <summary>
		/// count goes in as the array capacity and comes out as the number taken.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "canTake")]
		public static extern NtcanReturnCode canTake(IntPtr handle, [Out] NtcanCanMessage[] messages, ref int count);

		#endregion

		/// <summary>
		/// Any code other than Success becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(NtcanReturnCode code) {
			if(code != NtcanReturnCode.Success) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
