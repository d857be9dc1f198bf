using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// Function result and error class; DP_OK is 0.
	/// </summary>
	enum DpbaseStatus : uint {
		Ok = 0
	}

	/// <summary>
	/// Master operating modes of DP_set_mode, the same numbers as the master state word of the
	/// dual-port area.
	/// </summary>
	enum DpbaseDpMode : ushort {
		Offline = 0,
		Stop = 1,
		Clear = 2,
		Autoclear = 3,
		Operate = 4
	}

	/// <summary>
	/// Job type of a confirmation fetched with DP_get_result.
	/// </summary>
	enum DpbaseConfirmationType : ushort {
		DsRead = 5,
		DsWrite = 6
	}

	/// <summary>
	/// PROFIBUS DPV1 Error_Code_1 of a negative read or write response (error class in the high
	/// nibble, error code in the low nibble).
	/// </summary>
	enum DpbaseErrorDpv1 : byte {
		ReadError = 0xA0,
		WriteError = 0xA1,
		ModuleFailure = 0xA2,
		VersionConflict = 0xA8,
		FeatureNotSupported = 0xA9,
		InvalidIndex = 0xB0,
		WriteLengthError = 0xB1,
		InvalidSlot = 0xB2,
		TypeConflict = 0xB3,
		InvalidArea = 0xB4,
		StateConflict = 0xB5,
		AccessDenied = 0xB6,
		InvalidRange = 0xB7,
		InvalidParameter = 0xB8,
		InvalidType = 0xB9,
		ReadConstrainConflict = 0xC0,
		WriteConstrainConflict = 0xC1,
		ResourceBusy = 0xC2,
		ResourceUnavailable = 0xC3
	}

	#endregion

	#region Structures

	/// <summary>
	/// DP_ERROR_T filled by every DP-Base call.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	struct DpbaseErrorInfo {
		public DpbaseStatus ErrorClass;
		public uint ErrorCode;
		public byte ErrorDecode;
		public byte ErrorCode1;
		public byte ErrorCode2;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string ErrorText;
	}

	/// <summary>
	/// DP_REQUEST_T of a DPV1 data set read or write: job id, connection reference, slot, index,
	/// length and data.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct DpbaseAcyclicMessage {
		public ushort Id;
		public ushort Reserved;
		public uint Reference;
		public byte Slot;
		public byte Index;
		public byte Length;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 240)]
		public byte[] Data;

		/// <summary>
		/// A write of data.
		/// </summary>
		public DpbaseAcyclicMessage(ushort id, uint reference, byte slot, byte index, byte[] data) : this(id, reference, slot, index, (byte)data.Length) {
			Buffer.BlockCopy(data, 0, Data, 0, data.Length);
		}

		/// <summary>
		/// A read of length bytes.
		/// </summary>
		public DpbaseAcyclicMessage(ushort id, uint reference, byte slot, byte index, byte length) {
			Id = id;
			Reserved = 0;
			Reference = reference;
			Slot = slot;
			Index = index;
			Length = length;
			Data = new byte[240];
		}
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the SIMATIC NET DP-Base interface of the CP 5613/5614.
	/// </summary>
	internal static class Dpbase {
		public const string DLL_NAME = "dp_base.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "DP_start_cp", CharSet = CharSet.Ansi)]
		public static extern DpbaseStatus DP_start_cp(string card, string database, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_open", CharSet = CharSet.Ansi)]
		public static extern DpbaseStatus DP_open(string card, out IntPtr handle, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_close")]
		public static extern DpbaseStatus DP_close(IntPtr handle, out DpbaseErrorInfo error);

		/// <summary>
		/// Maps the card's dual-port area into the process; pointer addresses it.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "DP_get_pointer")]
		public static extern DpbaseStatus DP_get_pointer(IntPtr handle, uint timeout, out IntPtr pointer, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_release_pointer")]
		public static extern DpbaseStatus DP_release_pointer(IntPtr handle, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_set_mode")]
		public static extern DpbaseStatus DP_set_mode(IntPtr handle, DpbaseDpMode mode, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_read_slv_par")]
		public static extern DpbaseStatus DP_read_slv_par(IntPtr handle, ushort address, ushort type, out ushort length, [Out] byte[] data, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_get_cref")]
		public static extern DpbaseStatus DP_get_cref(IntPtr handle, ushort address, out uint reference, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_ds_write")]
		public static extern DpbaseStatus DP_ds_write(IntPtr handle, ref DpbaseAcyclicMessage request, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_ds_read")]
		public static extern DpbaseStatus DP_ds_read(IntPtr handle, ref DpbaseAcyclicMessage request, out DpbaseErrorInfo error);

		[DllImport(DLL_NAME, EntryPoint = "DP_get_result")]
		public static extern DpbaseStatus DP_get_result(IntPtr handle, uint semaphore, out DpbaseConfirmationType type, ref DpbaseAcyclicMessage request, out DpbaseErrorInfo error);

		#endregion

		/// <summary>
		/// An error class other than Ok becomes an ErrorInfo carrying the driver's error text.
		/// </summary>
		public static void Assert(DpbaseErrorInfo error) {
			if(error.ErrorClass != DpbaseStatus.Ok) throw new ErrorInfo(Strings.WordSequence(Localizer.GetString(error.ErrorClass), error.ErrorCode.ToString("X8"), error.ErrorText));
		}
	}
}
