using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// CANL2 results: negative values are errors, CANL2_OK is 0, and CANL2_read_ac and
	/// CANL2_read_rcv_fifo_level return positive event codes and counts.
	/// </summary>
	enum Canl2ReturnCode : int {
		NoError = 0,
		NewData = 1,
		BusStatus = 5
	}

	#endregion

	#region Structures

	/// <summary>
	/// L2CONFIG of CANL2_initialize_fifo_mode (packed to 1 in CANL2.H). A zero Baudrate makes the
	/// driver take the bit timing from Prescaler, Sjw, Tseg1 and Tseg2.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	class Canl2InitializationSettings {
		public double Baudrate;
		public int Prescaler;
		public int Tseg1;
		public int Tseg2;
		public int Sjw;
		public int Sam;
		public int AccCodeStd;
		public int AccMaskStd;
		public int AccCodeExt;
		public int AccMaskExt;
		public int ControlRegister;
		public int EnableAck;
		public int EnableErrorFrame;
		public int EventHandle;
	}

	/// <summary>
	/// PARAM_STRUCT filled by CANL2_read_ac; Frame holds the eight received data bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	class Canl2CanMessage {
		public uint Identifier;
		public int DataLength;
		public int ReceiveOverrun;
		public int ReceiveFifoLost;
		public ulong Frame;
		public int AcknowledgeOverrun;
		public int TransmitAcknowledgeFifoLost;
		public int TransmitRemoteFifoLost;
		public int BusState;
		public int ErrorState;
		public uint Channel;
		public uint Time;
	}

	/// <summary>
	/// CHDSNAPSHOT, one entry of the channel list.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	class Canl2ChannelInfo {
		public uint Serial;
		public uint DeviceType;
		public uint PhysicalChannel;
		public uint FirmwareId;
		public int IsOpen;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string Name;
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for Softing's CAN layer 2 API. CAN_HANDLE is a 32-bit value.
	/// </summary>
	internal static class Canl2 {
		public const string DLL_NAME = "canL2.dll";

		#region Procedures

		/// <summary>
		/// name is the channel name, zero-padded to 80 bytes.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "INIL2_initialize_channel")]
		public static extern Canl2ReturnCode INIL2_initialize_channel(out uint handle, byte[] name);

		[DllImport(DLL_NAME, EntryPoint = "INIL2_close_channel")]
		public static extern Canl2ReturnCode INIL2_close_channel(uint handle);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_initialize_fifo_mode")]
		public static extern Canl2ReturnCode CANL2_initialize_fifo_mode(uint handle, Canl2InitializationSettings settings);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_reinitialize")]
		public static extern Canl2ReturnCode CANL2_reinitialize(uint handle);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_reset_rcv_fifo")]
		public static extern Canl2ReturnCode CANL2_reset_rcv_fifo(uint handle);

		/// <summary>
		/// Returns the number of messages in the receive FIFO, or a negative error code.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "CANL2_read_rcv_fifo_level")]
		public static extern Canl2ReturnCode CANL2_read_rcv_fifo_level(uint handle);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_read_ac")]
		public static extern Canl2ReturnCode CANL2_read_ac(uint handle, [In, Out] Canl2CanMessage message);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_send_data")]
		public static extern Canl2ReturnCode CANL2_send_data(uint handle, uint identifier, int extended, int length, byte[] data);

		[DllImport(DLL_NAME, EntryPoint = "CANL2_send_remote")]
		public static extern Canl2ReturnCode CANL2_send_remote(uint handle, uint identifier, int extended, int length);

		/// <summary>
		/// count goes in as the number of entries given and comes out as the number of channels;
		/// with null entries only the count is returned.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "CANL2_get_all_CAN_channels_dot_net")]
		public static extern Canl2ReturnCode CANL2_get_all_CAN_channels_dot_net(ref uint count, IntPtr[] entries);

		#endregion

		/// <summary>
		/// Negative results become an ErrorInfo carrying the localized text for that code; event
		/// codes and counts pass.
		/// </summary>
		public static void Assert(Canl2ReturnCode code) {
			if(code < Canl2ReturnCode.NoError) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
