using System;
using System.Runtime.InteropServices;

namespace Selvinex.Wrapping {

	#region Structures

	/// <summary>
	/// DEV_BROADCAST_DEVICEINTERFACE; a class, so Marshal.PtrToStructure can fill an instance. Name
	/// is the device interface path that follows the fixed part.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	class User32DeviceInterfaceBroadcast {
		public int Size;
		public int DeviceType;
		public int Reserved;
		public Guid ClassGuid;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
		public string Name;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for device change notifications.
	/// </summary>
	internal static class User32 {
		public const string DLL_NAME = "user32.dll";

		public const int WM_DEVICECHANGE = 0x0219;
		public const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
		public const uint DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "RegisterDeviceNotificationW", SetLastError = true)]
		public static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr filter, uint flags);

		[DllImport(DLL_NAME, EntryPoint = "UnregisterDeviceNotification", SetLastError = true)]
		public static extern bool UnregisterDeviceNotification(IntPtr handle);

		#endregion
	}
}
