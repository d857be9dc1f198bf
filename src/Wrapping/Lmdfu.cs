using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// tLMDFUErr; OK is the only code the callers test for.
	/// </summary>
	enum LmdfuReturnCode : int {
		OK = 0
	}

	#endregion

	#region Structures

	/// <summary>
	/// tLMDFUDeviceInfo as LMDFUDeviceOpen fills it; the two flags are one-byte C++ bools.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	struct LmdfuDeviceInfo {
		public ushort Vid;
		public ushort Pid;
		public ushort Device;
		public ushort DetachTimeOut;
		public ushort TransferSize;
		public byte DfuAttributes;
		public byte ManufacturerString;
		public byte ProductString;
		public byte SerialString;
		public byte DfuInterfaceString;
		[MarshalAs(UnmanagedType.U1)]
		public bool SupportsStellarisExtensions;
		[MarshalAs(UnmanagedType.U1)]
		public bool DfuMode;
		public uint PartNumber;
		public byte RevisionMajor;
		public byte RevisionMinor;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
		public string PartNumberText;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the TI (Luminary Micro) USB DFU library.
	/// </summary>
	internal static class Lmdfu {
		public const string DLL_NAME = "lmdfu.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "LMDFUInit")]
		public static extern LmdfuReturnCode LMDFUInit();

		[DllImport(DLL_NAME, EntryPoint = "LMDFUDeviceOpen")]
		public static extern LmdfuReturnCode LMDFUDeviceOpen(int index, out LmdfuDeviceInfo info, out IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "LMDFUModeSwitch")]
		public static extern LmdfuReturnCode LMDFUModeSwitch(IntPtr handle);

		#endregion

		/// <summary>
		/// Any code other than OK becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(LmdfuReturnCode code) {
			if(code != LmdfuReturnCode.OK) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
