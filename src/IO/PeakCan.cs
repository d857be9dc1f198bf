/*
 * Drives one PCAN-Basic channel as a CAN port. TryParse builds it from text, and OpenCan
 * initializes the channel at the mapped bit rate. The close, flush, send, read and filter
 * overrides each call one PCAN-Basic function on Device and hand its return code to
 * Pcanbasic.Assert. ReceiveFrame also turns that code into a bus state. Find lists the channels
 * whose condition reports them available.
 */
using System;
using System.Collections.Generic;

using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
	/// <summary>A CAN channel of a PEAK-System interface driven through PCAN-Basic.</summary>
	internal class PeakCan : CanPort
	{
		public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.PEAK;

		/// <summary>PCAN-Basic handle of the channel.</summary>
		public PcanbasicCanDevice Device { get; private set; }

		/// <summary>The channel is the name of the PCAN-Basic handle, e.g. USBBUS1.</summary>
		public PeakCan(PcanbasicCanDevice device, CanPortBaudRate rate) : base(INTERFACE_VENDOR, device.ToString(), rate)
		{
			Device = device;
		}

		/// <summary>Accepts four words: type, vendor, a PCAN-Basic handle name and the rate prefix with the rate.</summary>
		public static bool TryParse(string s, out PeakCan result)
		{
			result = null;
			string[] words = Strings.GetWords(s);
			PcanbasicCanDevice device;
			CanPortBaudRate rate;
			// For example, with BAUD_PREFIX in front of KBaud500 the fourth word parses to that
			// rate; a missing prefix or an unknown handle name leaves result null and returns
			// false.
			if (words.Length == 4
				&& words[0] == INTERFACE_TYPE.ToString()
				&& words[1] == INTERFACE_VENDOR.ToString()
				&& Enum.TryParse(words[2], out device)
				&& words[3].StartsWith(BAUD_PREFIX) && Enum.TryParse(words[3].Substring(BAUD_PREFIX.Length), out rate))
			{
				result = new PeakCan(device, rate);
			}
			return result != null;
		}

		protected override void OpenCan()
		{
			PcanbasicBaudrate baudrate;
			// Only the six rates listed map to a PCAN-Basic code; any other CanPortBaudRate throws
			// NotSupportedException before the channel is touched.
			switch (Rate)
			{
				case CanPortBaudRate.KBaud50: baudrate = PcanbasicBaudrate.Baud50K; break;
				case CanPortBaudRate.KBaud100: baudrate = PcanbasicBaudrate.Baud100K; break;
				case CanPortBaudRate.KBaud125: baudrate = PcanbasicBaudrate.Baud125K; break;
				case CanPortBaudRate.KBaud250: baudrate = PcanbasicBaudrate.Baud250K; break;
				case CanPortBaudRate.KBaud500: baudrate = PcanbasicBaudrate.Baud500K; break;
				case CanPortBaudRate.KBaud1000: baudrate = PcanbasicBaudrate.Baud1M; break;
				default: throw new NotSupportedException();
			}
			Pcanbasic.Assert(Pcanbasic.CAN_Initialize(Device, baudrate, 0, 0, 0));
		}

		protected override void ClosePort()
		{
			Pcanbasic.Assert(Pcanbasic.CAN_Uninitialize(Device));
		}

		protected override void FlushPort()
		{
			Pcanbasic.Assert(Pcanbasic.CAN_Reset(Device));
		}

		protected override void SendFrame(CanFrame frame)
		{
			PcanbasicCanMessage message = new PcanbasicCanMessage();
			message.Identifier = frame.Identifier;
			// Identifiers above the 11-bit maximum 0x7FF go out as extended, so 0x7FF is sent
			// standard and 0x800 extended.
			message.Type = (frame.Identifier > 0x7FF) ? PcanbasicMessageType.Extended : PcanbasicMessageType.Standard;
			message.Length = frame.Dlc;
			// The payload buffer always has CanFrame.MAX_LENGTH bytes; a remote frame leaves it
			// zeroed and only adds the Rtr flag, while a data frame copies its bytes to the front.
			message.Data = new byte[CanFrame.MAX_LENGTH];
			if (frame is RemoteFrame)
				message.Type |= PcanbasicMessageType.Rtr;
			else
				Buffer.BlockCopy(frame.Data, 0, message.Data, 0, frame.Data.Length);
			Pcanbasic.Assert(Pcanbasic.CAN_Write(Device, ref message));
		}

		/// <summary>Reads one message; an empty queue leaves the frame null and takes the bus state from CAN_GetStatus.</summary>
		protected override void ReceiveFrame(out CanFrame frame, ref CanPortBusState state)
		{
			frame = null;
			PcanbasicCanMessage message;
			PcanbasicReturnCode code = Pcanbasic.CAN_Read(Device, out message, IntPtr.Zero);
			// An empty queue is not an error: the bus state then comes from CAN_GetStatus. RTR and
			// status messages are read but leave frame null, and a data message has its length
			// capped at MAX_LENGTH while its DLC keeps the reported length.
			if (code == PcanbasicReturnCode.QueueReceiveEmpty)
				code = Pcanbasic.CAN_GetStatus(Device);
			else if (code == PcanbasicReturnCode.Ok && (message.Type & (PcanbasicMessageType.Rtr | PcanbasicMessageType.Status)) == 0)
				frame = new CanFrame(message.Identifier, Math.Min(message.Length, CanFrame.MAX_LENGTH), message.Length, BitConverter.ToUInt64(message.Data, 0));

			// Flags are tested from worst to mildest, so a code with both BusOff and BusPassive
			// gives Off; Ok or BusLight alone give Active, and any other code goes to
			// Pcanbasic.Assert with state unchanged.
			if ((code & PcanbasicReturnCode.BusOff) != 0)
				state = CanPortBusState.Off;
			else if ((code & PcanbasicReturnCode.BusPassive) != 0)
				state = CanPortBusState.Passive;
			else if ((code & PcanbasicReturnCode.BusHeavy) != 0)
				state = CanPortBusState.Warning;
			else if (code == PcanbasicReturnCode.Ok || code == PcanbasicReturnCode.BusLight)
				state = CanPortBusState.Active;
			else
				Pcanbasic.Assert(code);
		}

		protected override void AcceptRange(uint first, uint last)
		{
			Pcanbasic.Assert(Pcanbasic.CAN_FilterMessages(Device, first, last, PcanbasicFilterMode.Standard));
		}

		/// <summary>Finds the PCAN-Basic channels that report themselves available.</summary>
		public static PcanbasicCanDevice[] Find()
		{
			return CanPortScan<PcanbasicCanDevice>.Find(GetAvailable);
		}

		private static PcanbasicCanDevice[] GetAvailable()
		{
			List<PcanbasicCanDevice> result = new List<PcanbasicCanDevice>();
			// Tries every PcanbasicCanDevice value and keeps those whose ChannelCondition query
			// succeeds with the CHANNEL_AVAILABLE bit set.
			foreach (PcanbasicCanDevice device in Enum.GetValues(typeof(PcanbasicCanDevice)))
			{
				uint condition;
				if (Pcanbasic.CAN_GetValue(device, PcanbasicParameter.ChannelCondition, out condition, sizeof(uint)) == PcanbasicReturnCode.Ok
					&& (condition & Pcanbasic.CHANNEL_AVAILABLE) != 0)
					result.Add(device);
			}
			return result.ToArray();
		}
	}
}
