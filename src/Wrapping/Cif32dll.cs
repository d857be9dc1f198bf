using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// Driver function results; 0 is no error, negative values are driver errors.
	/// </summary>
	enum Cif32dllReturnCode : short {
		BRDHW_NO_ERROR = 0
	}

	/// <summary>
	/// Host state of DevSetHostState.
	/// </summary>
	enum Cif32dllHostState : ushort {
		Ready = 1
	}

	/// <summary>
	/// Task state or parameter field of DevGetTaskState and DevPutTaskParameter; System is the
	/// field of task 1, the protocol task.
	/// </summary>
	enum Cif32dllTaskNumber : ushort {
		System = 1
	}

	/// <summary>
	/// Start mode of DevReset.
	/// </summary>
	enum Cif32dllResetMode : ushort {
		Warm = 3
	}

	/// <summary>
	/// Master state in the task state field (bDPM_state).
	/// </summary>
	enum Cif32dllOperationMode : byte {
		Operate = 0xC0
	}

	/// <summary>
	/// Process data handshake mode of the task parameters.
	/// </summary>
	enum Cif32dllProcessMode : byte {
		BufferedTransferHostControlled = 3
	}

	/// <summary>
	/// usAvailable of a board in the board information.
	/// </summary>
	enum Cif32dllBoardAvailability : ushort {
		NotAvailable = 0
	}

	#endregion

	#region Structures

	/// <summary>
	/// Task 1 state field of the DP master: master state, error, counters and three bit lists of
	/// 128 station addresses each (configured, in data exchange, with diagnostics).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cif32dllDpmState {
		public byte GlobalBits;
		public Cif32dllOperationMode Mode;
		public byte ErrorAddress;
		public byte ErrorEvent;
		public ushort BusErrors;
		public ushort Timeouts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Reserved;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Configurations;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Operations;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Diagnostics;
	}

	/// <summary>
	/// Task 1 parameters of the DP master: handshake mode, cycle time, data format and host
	/// watchdog time in milliseconds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cif32dllDpmSetup {
		public Cif32dllProcessMode Mode;
		public byte CycleTime;
		public byte Format;
		public ushort Watchdog;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
		public byte[] Reserved;
	}

	/// <summary>
	/// MSG_STRUC: the eight header bytes rx, tx, ln, nr, a, f, b, e and up to 255 data bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cif32dllBoardMessage {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Header;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
		public byte[] Data;

		public Cif32dllBoardMessage(byte[] header, byte[] data) {
			Header = new byte[8];
			Data = new byte[255];
			Buffer.BlockCopy(header, 0, Header, 0, header.Length);
			Buffer.BlockCopy(data, 0, Data, 0, data.Length);
		}
	}

	/// <summary>
	/// One board entry of the board information.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cif32dllBoardInfo {
		public ushort Index;
		public Cif32dllBoardAvailability Availability;
		public uint PhysicalAddress;
		public ushort Irq;
	}

	/// <summary>
	/// BOARD_INFO: driver version text and the four board entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	struct Cif32dllDriverInfo {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] DriverVersion;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public Cif32dllBoardInfo[] Boards;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for the Hilscher CIF device driver.
	/// </summary>
	internal static class Cif32dll {
		public const string DLL_NAME = "cif32dll.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "DevOpenDriver")]
		public static extern Cif32dllReturnCode DevOpenDriver(ushort driver);

		[DllImport(DLL_NAME, EntryPoint = "DevCloseDriver")]
		public static extern Cif32dllReturnCode DevCloseDriver(ushort driver);

		[DllImport(DLL_NAME, EntryPoint = "DevGetBoardInfo")]
		public static extern Cif32dllReturnCode DevGetBoardInfo(ushort driver, ushort size, out Cif32dllDriverInfo info);

		[DllImport(DLL_NAME, EntryPoint = "DevInitBoard")]
		public static extern Cif32dllReturnCode DevInitBoard(ushort board, IntPtr address);

		[DllImport(DLL_NAME, EntryPoint = "DevExitBoard")]
		public static extern Cif32dllReturnCode DevExitBoard(ushort board);

		[DllImport(DLL_NAME, EntryPoint = "DevSetHostState")]
		public static extern Cif32dllReturnCode DevSetHostState(ushort board, Cif32dllHostState state, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "DevGetTaskState")]
		public static extern Cif32dllReturnCode DevGetTaskState(ushort board, Cif32dllTaskNumber task, ushort size, out Cif32dllDpmState state);

		[DllImport(DLL_NAME, EntryPoint = "DevPutTaskParameter")]
		public static extern Cif32dllReturnCode DevPutTaskParameter(ushort board, Cif32dllTaskNumber task, ushort size, ref Cif32dllDpmSetup setup);

		[DllImport(DLL_NAME, EntryPoint = "DevReset")]
		public static extern Cif32dllReturnCode DevReset(ushort board, Cif32dllResetMode mode, uint timeout);

		/// <summary>
		/// Writes send bytes at the send offset of the output image and reads receive bytes from
		/// the receive offset of the input image; a size of 0 (and null data) leaves that part out.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "DevExchangeIO")]
		public static extern Cif32dllReturnCode DevExchangeIO(ushort board, ushort sendOffset, ushort sendSize, byte[] sendData, ushort receiveOffset, ushort receiveSize, [Out] byte[] receiveData, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "DevPutMessage")]
		public static extern Cif32dllReturnCode DevPutMessage(ushort board, ref Cif32dllBoardMessage message, uint timeout);

		[DllImport(DLL_NAME, EntryPoint = "DevGetMessage")]
		public static extern Cif32dllReturnCode DevGetMessage(ushort board, ushort size, out Cif32dllBoardMessage message, uint timeout);

		#endregion

		/// <summary>
		/// Any code other than BRDHW_NO_ERROR becomes an ErrorInfo carrying the localized text for
		/// that code.
		/// </summary>
		public static void Assert(Cif32dllReturnCode code) {
			if(code != Cif32dllReturnCode.BRDHW_NO_ERROR) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
