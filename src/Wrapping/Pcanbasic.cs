using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// PCAN-Basic channel handles (TPCANHandle) of the plug and play devices.
	/// </summary>
	public enum PcanbasicCanDevice : ushort {
		PCIBUS1 = 0x41,
		PCIBUS2 = 0x42,
		PCIBUS3 = 0x43,
		PCIBUS4 = 0x44,
		USBBUS1 = 0x51,
		USBBUS2 = 0x52,
		USBBUS3 = 0x53,
		USBBUS4 = 0x54,
		USBBUS5 = 0x55,
		USBBUS6 = 0x56,
		USBBUS7 = 0x57,
		USBBUS8 = 0x58
	}

	/// <summary>
	/// TPCANStatus; bus state codes may come or'ed together.
	/// </summary>
	[Flags]
	enum PcanbasicReturnCode : uint {
		Ok = 0x00000,
		BusLight = 0x00004,
		BusHeavy = 0x00008,
		BusOff = 0x00010,
		QueueReceiveEmpty = 0x00020,
		BusPassive = 0x40000
	}

	/// <summary>
	/// TPCANBaudrate: BTR0 in the high byte, BTR1 in the low byte.
	/// </summary>
	enum PcanbasicBaudrate : ushort {
		Baud1M = 0x0014,
		Baud500K = 0x001C,
		Baud250K = 0x011C,
		Baud125K = 0x031C,
		Baud100K = 0x432F,
		Baud50K = 0x472F
	}

	/// <summary>
	/// TPCANMessageType flags.
	/// </summary>
	[Flags]
	enum PcanbasicMessageType : byte {
		Standard = 0x00,
		Rtr = 0x01,
		Extended = 0x02,
		Status = 0x80
	}

	/// <summary>
	/// TPCANParameter values read with CAN_GetValue.
	/// </summary>
	enum PcanbasicParameter : byte {
		ChannelCondition = 0x0D
	}

	/// <summary>
	/// TPCANMode of CAN_FilterMessages.
	/// </summary>
	enum PcanbasicFilterMode : byte {
		Standard = 0x00
	}

	#endregion

	#region Structures

	/// <summary>
	/// TPCANMsg: identifier, type, length and eight data bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct PcanbasicCanMessage {
		public uint Identifier;
		public PcanbasicMessageType Type;
		public byte Length;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] Data;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for PEAK's PCAN-Basic API.
	/// </summary>
	internal static class Pcanbasic {
		public const string DLL_NAME = "PCANBasic.dll";

		/// <summary>
		/// CAN_GetValue's PCAN_CHANNEL_CONDITION answer for a channel that can be initialized.
		/// </summary>
		public const uint CHANNEL_AVAILABLE = 0x01;

		#region Procedures

		/// <summary>
		/// type, port and interrupt serve non plug and play hardware only and are 0 otherwise.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "CAN_Initialize")]
		public static extern PcanbasicReturnCode CAN_Initialize(PcanbasicCanDevice channel, PcanbasicBaudrate rate, byte type, uint port, ushort interrupt);

		[DllImport(DLL_NAME, EntryPoint = "CAN_Uninitialize")]
		public static extern PcanbasicReturnCode CAN_Uninitialize(PcanbasicCanDevice channel);

		[DllImport(DLL_NAME, EntryPoint = "CAN_Reset")]
		public static extern PcanbasicReturnCode CAN_Reset(PcanbasicCanDevice channel);

		[DllImport(DLL_NAME, EntryPoint = "CAN_GetStatus")]
		public static extern PcanbasicReturnCode CAN_GetStatus(PcanbasicCanDevice channel);

		/// <summary>
		/// The time stamp is not wanted and passed as IntPtr.Zero.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "CAN_Read")]
		public static extern PcanbasicReturnCode CAN_Read(PcanbasicCanDevice channel, out PcanbasicCanMessage message, IntPtr timestamp);

		[DllImport(DLL_NAME, EntryPoint = "CAN_Write")]
		public static extern PcanbasicReturnCode CAN_Write(PcanbasicCanDevice channel, ref PcanbasicCanMessage message);

		[DllImport(DLL_NAME, EntryPoint = "CAN_FilterMessages")]
		public static extern PcanbasicReturnCode CAN_FilterMessages(PcanbasicCanDevice channel, uint first, uint last, PcanbasicFilterMode mode);

		[DllImport(DLL_NAME, EntryPoint = "CAN_GetValue")]
		public static extern PcanbasicReturnCode CAN_GetValue(PcanbasicCanDevice channel, PcanbasicParameter parameter, out uint buffer, uint length);

		#endregion

		/// <summary>
		/// Any code other than Ok becomes an ErrorInfo carrying the localized text for that code.
		/// </summary>
		public static void Assert(PcanbasicReturnCode code) {
			if(code != PcanbasicReturnCode.Ok) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
