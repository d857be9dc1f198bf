namespace Selvinex.Common {
	// Utils.cs

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Reflection;
	using System.Runtime.InteropServices;

	internal static class Utils {
		#region Methods (application)
		/// <summary>
		/// The embedded resource of that exact name, or null when the assembly has none.
		/// </summary>
		public static Stream FindResource(Assembly assembly, String name) {
			return assembly.GetManifestResourceStream(name);
		}

		/// <summary>
		/// The application's title, from the AssemblyTitle of the assembly holding this class.
		/// </summary>
		public static String GetAppCaption() {
			return GetAttribute<AssemblyTitleAttribute>().Title;
		}

		/// <summary>
		/// The title followed by the file name, so the caption always ends in the file name (and
		/// its extension).
		/// </summary>
		public static String GetAppCaption(String file) {
			return String.Format("{0} - {1}", GetAppCaption(), file);
		}

		public static Icon GetAppIcon() {
			return SystemIcons.Application;
		}

		/// <summary>
		/// The HKEY_CURRENT_USER subkey of the application: Software\company\product.
		/// </summary>
		public static String GetSelvinexRegistry() {
			return String.Format(@"Software\{0}\{1}", GetAttribute<AssemblyCompanyAttribute>().Company, GetAttribute<AssemblyProductAttribute>().Product);
		}

		private static T GetAttribute<T>() where T : Attribute {
			return (T) Attribute.GetCustomAttribute(typeof(Utils).Assembly, typeof(T));
		}
		#endregion

		#region Methods (exceptions)
		/// <summary>
		/// One line per message, from the outer exception to the innermost, each ErrorInfo
		/// followed by its notices.
		/// </summary>
		public static String GetExceptionMessages(Exception exception) {
			var lines = new List<String>();
			for(var e = exception; e != null; e = e.InnerException) {
				lines.Add(e.Message);
				if(e is ErrorInfo)
					lines.AddRange((e as ErrorInfo).Notices);
			}

			return String.Join(Environment.NewLine, lines);
		}
		#endregion

		#region Methods (values)
		/// <summary>
		/// The ISO 8601 week (1 to 53) used in Germany: weeks start on Monday, and week 1 is the
		/// week holding the year's first Thursday.
		/// </summary>
		public static Int32 GetGermanWeekOfYear(DateTime time) {
			var calendar = CultureInfo.InvariantCulture.Calendar;
			// Monday to Wednesday belong to the same week as the Thursday three days later, whose
			// week the FirstFourDayWeek rule gets right.
			var day = calendar.GetDayOfWeek(time);
			if(day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
				time = time.AddDays(3);

			return calendar.GetWeekOfYear(time, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
		}

		public static Boolean IsInRange(Double value, Double minimum, Double maximum) {
			return value >= minimum && value <= maximum;
		}

		public static Boolean IsValidDate(Int32 year, Int32 month, Int32 day) {
			return IsInRange(year, 1, 9999) && IsInRange(month, 1, 12) && IsInRange(day, 1, DateTime.DaysInMonth(year, month));
		}

		public static Boolean IsValidTime(Int32 hours, Int32 minutes, Int32 seconds) {
			return IsInRange(hours, 0, 23) && IsInRange(minutes, 0, 59) && IsInRange(seconds, 0, 59);
		}

		/// <summary>
		/// Rounds to the given number of decimal places (0 to 15).
		/// </summary>
		public static Double RoundDouble(Double value, Int32 digits) {
			return Math.Round(value, digits);
		}

		/// <summary>
		/// Reads the form IPEndPoint.ToString writes: "address:port", an IPv6 address in brackets.
		/// </summary>
		public static Boolean TryParseEndpoint(String text, out IPEndPoint endpoint) {
			endpoint = null;
			var colon = text.LastIndexOf(':');
			IPAddress address;
			Int32 port;
			if(colon > 0 && IPAddress.TryParse(text.Substring(0, colon).Trim('[', ']'), out address) &&
				Int32.TryParse(text.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port) && IsInRange(port, IPEndPoint.MinPort, IPEndPoint.MaxPort))
				endpoint = new IPEndPoint(address, port);

			return endpoint != null;
		}
		#endregion

		#region Methods (devices)
		/// <summary>
		/// The device interface paths (e.g. \\?\usb#vid_...#{guid}) of the interface class guid,
		/// through SetupAPI; only the devices now attached when present is true.
		/// </summary>
		public static String[] ListDevices(Guid guid, Boolean present) {
			var paths = new List<String>();
			var set = SetupDiGetClassDevs(ref guid, IntPtr.Zero, IntPtr.Zero, DIGCF_DEVICEINTERFACE | (present ? DIGCF_PRESENT : 0));
			if(set == new IntPtr(-1))
				throw new Win32Exception();

			try {
				var data = new SetupapiDeviceInterfaceData();
				data.Size = Marshal.SizeOf(data);
				for(UInt32 index = 0; SetupDiEnumDeviceInterfaces(set, IntPtr.Zero, ref guid, index, ref data); index++) {
					// The first call only tells the size of the detail block, which is a DWORD
					// size field followed by the path.
					UInt32 size;
					SetupDiGetDeviceInterfaceDetail(set, ref data, IntPtr.Zero, 0, out size, IntPtr.Zero);
					var detail = Marshal.AllocHGlobal((Int32) size);
					try {
						// The size field holds the size of the fixed part: 8 on 64-bit (padding), 6
						// on 32-bit (DWORD and one WCHAR).
						Marshal.WriteInt32(detail, IntPtr.Size == 8 ? 8 : 6);
						if(!SetupDiGetDeviceInterfaceDetail(set, ref data, detail, size, out size, IntPtr.Zero))
							throw new Win32Exception();
						paths.Add(Marshal.PtrToStringUni(detail + 4));
					}
					finally {
						Marshal.FreeHGlobal(detail);
					}
				}
			}
			finally {
				SetupDiDestroyDeviceInfoList(set);
			}

			return paths.ToArray();
		}
		#endregion

		#region Native (setupapi.dll)
		private const UInt32 DIGCF_PRESENT = 0x00000002;
		private const UInt32 DIGCF_DEVICEINTERFACE = 0x00000010;

		[StructLayout(LayoutKind.Sequential)]
		private struct SetupapiDeviceInterfaceData {
			public Int32 Size;
			public Guid InterfaceClassGuid;
			public Int32 Flags;
			public IntPtr Reserved;
		}

		[DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr parent, UInt32 flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern Boolean SetupDiEnumDeviceInterfaces(IntPtr set, IntPtr deviceInfo, ref Guid interfaceClassGuid, UInt32 index, ref SetupapiDeviceInterfaceData data);

		[DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetailW", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern Boolean SetupDiGetDeviceInterfaceDetail(IntPtr set, ref SetupapiDeviceInterfaceData data, IntPtr detail, UInt32 detailSize, out UInt32 requiredSize, IntPtr deviceInfo);

		[DllImport("setupapi.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern Boolean SetupDiDestroyDeviceInfoList(IntPtr set);
		#endregion
	}
}
