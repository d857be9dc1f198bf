/*
 * Declares P/Invoke entry points of the Windows smart card API in winscard.dll, with 32-bit
 * unsigned enums for its codes and the I/O request header SCardTransmit takes.
 * SCardEstablishContext gives the context used by SCardListReaders and SCardConnect. SCardConnect
 * gives the card handle used by the status, attribute, transmit, control and disconnect calls.
 * SetLastError keeps the Win32 error readable through Marshal.GetLastWin32Error after each call.
 */
using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// SCARD_PROTOCOL_* flags.
	/// </summary>
	[Flags]
	enum WinscardProtocol : uint {
	}

	/// <summary>
	/// SCARD_S_SUCCESS and the SCARD_E_/SCARD_W_ codes are HRESULT-like values.
	/// </summary>
	enum WinscardReturnCode : uint {
		Success = 0x00000000
	}

	/// <summary>
	/// SCARD_SCOPE_*.
	/// </summary>
	enum WinscardContextScope : uint {
	}

	/// <summary>
	/// SCARD_SHARE_*.
	/// </summary>
	enum WinscardShareMode : uint {
	}

	/// <summary>
	/// SCARD_LEAVE_CARD, SCARD_RESET_CARD, SCARD_UNPOWER_CARD, SCARD_EJECT_CARD.
	/// </summary>
	enum WinscardDispositionAction : uint {
	}

	/// <summary>
	/// Card state reported by SCardStatus (SCARD_UNKNOWN to SCARD_SPECIFIC).
	/// </summary>
	enum WinscardState : uint {
	}

	/// <summary>
	/// SCARD_ATTR_* identifiers of SCardGetAttrib.
	/// </summary>
	enum WinscardAttribute : uint {
	}

	#endregion

	#region Structures

	[StructLayout(LayoutKind.Sequential)]
	struct WinscardIoRequest {
		public WinscardProtocol Protocol;
		public uint PciLength;

		/// <summary>
		/// PciLength becomes Marshal.SizeOf of this struct, 8 bytes for the two uints. A
		/// default-constructed value leaves both fields 0.
		/// </summary>
		public WinscardIoRequest(WinscardProtocol protocol) {
			Protocol = protocol;
			PciLength = (uint) Marshal.SizeOf(typeof(WinscardIoRequest));
		}
	}

	#endregion

	internal static class Winscard {
		public const string DLL_NAME = "winscard.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "SCardEstablishContext", SetLastError = true)]
		public static extern WinscardReturnCode SCardEstablishContext(WinscardContextScope scope, IntPtr reserved1, IntPtr reserved2, out IntPtr context);

		[DllImport(DLL_NAME, EntryPoint = "SCardReleaseContext", SetLastError = true)]
		public static extern WinscardReturnCode SCardReleaseContext(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "SCardListReaders", SetLastError = true)]
		public static extern WinscardReturnCode SCardListReaders(IntPtr context, byte[] groups, byte[] readers, ref uint length);

		/// <summary>
		/// With the default ANSI character set and no ExactSpelling, the runtime falls back to the
		/// SCardConnectA export when no plain SCardConnect exists, so reader is passed as ANSI
		/// text.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "SCardConnect", SetLastError = true)]
		public static extern WinscardReturnCode SCardConnect(IntPtr context, string reader, WinscardShareMode mode, WinscardProtocol protocols, out IntPtr card, out WinscardProtocol protocol);

		[DllImport(DLL_NAME, EntryPoint = "SCardDisconnect", SetLastError = true)]
		public static extern WinscardReturnCode SCardDisconnect(IntPtr card, WinscardDispositionAction action);

		[DllImport(DLL_NAME, EntryPoint = "SCardStatus", SetLastError = true)]
		public static extern WinscardReturnCode SCardStatus(IntPtr card, byte[] readers, ref uint rlength, out WinscardState state, out WinscardProtocol protocol, byte[] attributes, ref uint alength);

		[DllImport(DLL_NAME, EntryPoint = "SCardGetAttrib", SetLastError = true)]
		public static extern WinscardReturnCode SCardGetAttrib(IntPtr card, WinscardAttribute attribute, byte[] buffer, ref uint length);

		/// <summary>
		/// output and olength are the bytes sent. input is the buffer for the card's answer, and
		/// ilength, passed by reference, is its size.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "SCardTransmit", SetLastError = true)]
		public static extern WinscardReturnCode SCardTransmit(IntPtr card, ref WinscardIoRequest header, byte[] output, uint olength, IntPtr pci, byte[] input, ref uint ilength);

		[DllImport(DLL_NAME, EntryPoint = "SCardControl", SetLastError = true)]
		public static extern WinscardReturnCode SCardControl(IntPtr card, uint code, byte[] output, uint olength, byte[] input, uint ilength, out uint size);

		#endregion

		/// <summary>
		/// Only Success returns; every other code throws ErrorInfo with the localized text for that
		/// code.
		/// </summary>
		public static void Assert(WinscardReturnCode code) {
			if(code != WinscardReturnCode.Success) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
