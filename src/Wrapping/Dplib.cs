using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// Function result; DPN_NO_ERROR is 0.
	/// </summary>
	enum DplibStatus : ushort {
		Ok = 0
	}

	/// <summary>
	/// Access rights requested by dpn_init.
	/// </summary>
	[Flags]
	enum DplibAccessRights : byte {
		SystemNotCentral = 0x01,
		RoleNotCentral = 0x02
	}

	/// <summary>
	/// Slave state of an exchange buffer and of the system information list.
	/// </summary>
	enum DplibSlaveState : byte {
		NotActive = 0x00,
		Ready = 0x01,
		ReadyDiag = 0x02,
		NotReadyDiag = 0x03
	}

	/// <summary>
	/// Master state reported in an exchange buffer.
	/// </summary>
	enum DplibMasterState : byte {
		Operate = 0xC0
	}

	#endregion

	#region Structures

	/// <summary>
	/// The buffer every dpn_* call exchanges with the legacy DP library: card reference, access
	/// rights, slave address, data length, slave and master state and the data bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct DplibExchangeBuffer {
		public ushort Reference;
		public DplibAccessRights Rights;
		public byte Address;
		public byte Length;
		public DplibSlaveState Slave;
		public DplibMasterState Master;
		public byte Reserved;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] Data;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the legacy SIMATIC NET DP library (dpn_* functions).
	/// </summary>
	internal static class Dplib {
		public const string DLL_NAME = "dp_lib.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "dpn_init")]
		public static extern DplibStatus dpn_init(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_reset")]
		public static extern DplibStatus dpn_reset(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_get_mode")]
		public static extern DplibStatus dpn_get_mode(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_read_cfg")]
		public static extern DplibStatus dpn_read_cfg(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_read_slv_par")]
		public static extern DplibStatus dpn_read_slv_par(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_read_sys_info")]
		public static extern DplibStatus dpn_read_sys_info(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_read_bus_par")]
		public static extern DplibStatus dpn_read_bus_par(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_in_slv")]
		public static extern DplibStatus dpn_in_slv(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_out_slv")]
		public static extern DplibStatus dpn_out_slv(ref DplibExchangeBuffer buffer);

		[DllImport(DLL_NAME, EntryPoint = "dpn_slv_diag")]
		public static extern DplibStatus dpn_slv_diag(ref DplibExchangeBuffer buffer);

		#endregion

		/// <summary>
		/// Any result other than Ok becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(DplibStatus code) {
			if(code != DplibStatus.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
