using System;
using System.Runtime.InteropServices;
using System.Text;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	/// <summary>
	/// P/Invoke declarations for the Vector XL driver. Each entry returns a VxlapiReturnCode
	/// instead of throwing, so every result has to be checked, for example through Assert.
	/// </summary>
	internal static class Vxlapi {
		/// <summary>
		/// The DLL is loaded on the first call, so a missing vxlapi.dll shows up then as
		/// DllNotFoundException, not at startup.
		/// </summary>
		public const string DLL_NAME = "vxlapi.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "xlOpenDriver")]
		public static extern VxlapiReturnCode xlOpenDriver();

		[DllImport(DLL_NAME, EntryPoint = "xlCloseDriver")]
		public static extern VxlapiReturnCode xlCloseDriver();

		[DllImport(DLL_NAME, EntryPoint = "xlGetDriverConfig")]
		public static extern VxlapiReturnCode xlGetDriverConfig(ref VxlapiDriverConfiguration configuration);

		/// <summary>
		/// permission is passed by ref so the driver can write back the channel mask it actually
		/// granted. The port handle comes back through out.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xlOpenPort")]
		public static extern VxlapiReturnCode xlOpenPort(out IntPtr handle, byte[] application,
			ulong access, ref ulong permission, uint queue, uint api, VxlapiBusType bus);

		[DllImport(DLL_NAME, EntryPoint = "xlClosePort")]
		public static extern VxlapiReturnCode xlClosePort(IntPtr handle);

		/// <summary>
		/// access, here and below, is the 64-bit channel mask, hence ulong.
		/// </summary>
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

		/// <summary>
		/// count is in/out: the number of messages offered goes in and the number handled comes
		/// out. The array is only marshaled inward.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xlCanTransmit")]
		public static extern VxlapiReturnCode xlCanTransmit(IntPtr handle, ulong access, ref uint count, VxlapiBusMessage[] messages);

		[DllImport(DLL_NAME, EntryPoint = "xlGetReceiveQueueLevel")]
		public static extern VxlapiReturnCode xlGetReceiveQueueLevel(IntPtr handle, out uint count);

		/// <summary>
		/// [Out] makes the marshaler copy received elements back into the caller's array. count
		/// goes in as the array capacity and comes out as the number received.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "xlReceive")]
		public static extern VxlapiReturnCode xlReceive(IntPtr handle, ref uint count, [Out] VxlapiBusMessage[] messages);

		#endregion

		/// <summary>
		/// Any code other than Ok becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(VxlapiReturnCode code) {
			if(code != VxlapiReturnCode.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
