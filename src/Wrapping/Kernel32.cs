/*
 * Declares the Win32 file and serial-port calls, with their flag enums and the DCB, COMMTIMEOUTS
 * and COMSTAT layouts. A handle from CreateFile is passed to the comm-state, purge, read and write
 * calls and released with CloseHandle. With the Overlapped attribute, ReadFile and WriteFile take
 * a NativeOverlapped that GetOverlappedResult later completes. The calls return a bool or a handle
 * rather than throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// dwDesiredAccess of CreateFile.
	/// </summary>
	[Flags]
	enum FileAccess : uint {
		GenericWrite = 0x40000000,
		/// <summary>
		/// GenericRead is 0x80000000, above int.MaxValue, which is why the enum uses a uint base.
		/// </summary>
		GenericRead = 0x80000000
	}

	/// <summary>
	/// dwShareMode of CreateFile; None opens the file exclusively.
	/// </summary>
	[Flags]
	enum FileShare : uint {
		None = 0x00000000
	}

	/// <summary>
	/// dwCreationDisposition of CreateFile.
	/// </summary>
	enum FileMode : uint {
		Open = 3
	}

	/// <summary>
	/// dwFlagsAndAttributes of CreateFile.
	/// </summary>
	[Flags]
	enum FileAttributes : uint {
		Overlapped = 0x40000000
	}

	#endregion

	#region Structures

	/// <summary>
	/// DCB; Flags holds the bit fields fBinary (bit 0) to fAbortOnError (bit 14).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct Kernel32Dcb {
		/// <summary>
		/// Win32 expects DCBlength to hold the structure size; the fields here add up to 12 + 6 + 8
		/// + 2 = 28 bytes with no padding.
		/// </summary>
		public uint Length;
		public uint BaudRate;
		public uint Flags;
		public ushort Reserved;
		public ushort XonLimit;
		public ushort XoffLimit;
		public byte ByteSize;
		public byte Parity;
		public byte StopBits;
		public byte XonChar;
		public byte XoffChar;
		public byte ErrorChar;
		public byte EofChar;
		public byte EvtChar;
		public ushort Reserved1;
	}

	/// <summary>
	/// COMMTIMEOUTS, all in milliseconds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct Kernel32CommTimeouts {
		/// <summary>
		/// With MAXDWORD here and zero in both read totals, ReadFile returns at once with whatever
		/// is already buffered.
		/// </summary>
		public uint ReadIntervalTimeout;
		/// <summary>
		/// A read's total timeout is the multiplier times the requested bytes plus the constant,
		/// for example 10 ms × 100 bytes + 500 ms = 1500 ms.
		/// </summary>
		public uint ReadTotalTimeoutMultiplier;
		public uint ReadTotalTimeoutConstant;
		public uint WriteTotalTimeoutMultiplier;
		public uint WriteTotalTimeoutConstant;
	}

	/// <summary>
	/// COMSTAT; Flags holds the bit fields fCtsHold to fTxim.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct Kernel32CommStat {
		public uint Flags;
		/// <summary>
		/// Bytes received but not yet taken by ReadFile; OutQueue counts bytes still waiting to be
		/// sent.
		/// </summary>
		public uint InQueue;
		public uint OutQueue;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the Win32 file and communication functions. SetLastError lets
	/// callers read Marshal.GetLastWin32Error after any call.
	/// </summary>
	internal static class Kernel32 {
		public const string DLL_NAME = "kernel32.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr CreateFile(string name, uint access, uint share, IntPtr security, uint disposition, uint flags, IntPtr template);

		/// <summary>
		/// Same CreateFileW entry as the overload above, but with typed flags; each enum has a uint
		/// base, so both overloads pass identical values.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr CreateFile(string name, FileAccess access, FileShare share, IntPtr security, FileMode disposition, FileAttributes flags, IntPtr template);

		[DllImport(DLL_NAME, EntryPoint = "CloseHandle", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "GetCommState", SetLastError = true)]
		public static extern bool GetCommState(IntPtr handle, ref Kernel32Dcb dcb);

		[DllImport(DLL_NAME, EntryPoint = "SetCommState", SetLastError = true)]
		public static extern bool SetCommState(IntPtr handle, ref Kernel32Dcb dcb);

		[DllImport(DLL_NAME, EntryPoint = "SetCommTimeouts", SetLastError = true)]
		public static extern bool SetCommTimeouts(IntPtr handle, ref Kernel32CommTimeouts timeouts);

		[DllImport(DLL_NAME, EntryPoint = "SetCommMask", SetLastError = true)]
		public static extern bool SetCommMask(IntPtr handle, uint mask);

		/// <summary>
		/// errors receives the communication error flags, which the call also clears so that
		/// transfer can go on after an error.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "ClearCommError", SetLastError = true)]
		public static extern bool ClearCommError(IntPtr handle, out uint errors, out Kernel32CommStat stat);

		[DllImport(DLL_NAME, EntryPoint = "FlushFileBuffers", SetLastError = true)]
		public static extern bool FlushFileBuffers(IntPtr handle);

		[DllImport(DLL_NAME, EntryPoint = "PurgeComm", SetLastError = true)]
		public static extern bool PurgeComm(IntPtr handle, uint flags);

		/// <summary>
		/// On an overlapped handle, false with last error ERROR_IO_PENDING means the write is still
		/// running, and GetOverlappedResult later reports the transferred count.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "WriteFile", SetLastError = true)]
		public static extern bool WriteFile(IntPtr handle, byte[] buffer, uint length, out uint written, ref NativeOverlapped overlapped);

		[DllImport(DLL_NAME, EntryPoint = "ReadFile", SetLastError = true)]
		public static extern bool ReadFile(IntPtr handle, byte[] buffer, uint length, out uint read, ref NativeOverlapped overlapped);

		/// <summary>
		/// With wait true the call blocks until the operation finishes; with false it returns false
		/// at once while the operation is still pending.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "GetOverlappedResult", SetLastError = true)]
		public static extern bool GetOverlappedResult(IntPtr handle, ref NativeOverlapped overlapped, out uint transferred, bool wait);

		#endregion
	}
}
