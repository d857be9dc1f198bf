using System;
using System.Runtime.InteropServices;

namespace Selvinex.Wrapping {

	/// <summary>
	/// P/Invoke declarations for the GDI font functions.
	/// </summary>
	internal static class Gdi32 {
		public const string DLL_NAME = "gdi32.dll";

		#region Procedures

		/// <summary>
		/// Installs the fonts of a font image for this process; count receives how many.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "AddFontMemResourceEx")]
		public static extern IntPtr AddFontMemResourceEx(IntPtr font, uint length, IntPtr reserved, ref uint count);

		#endregion
	}
}
