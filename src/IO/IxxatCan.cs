using System;
using System.Collections.Generic;

using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
	/// <summary>The first CAN line of an IXXAT interface driven through the VCI.</summary>
	internal class IxxatCan : CanPort
	{
		public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.IXXAT;

		private const string DEVICE_PREFIX = "Device";

		private IntPtr device;
		private IntPtr control;
		private IntPtr channel;

		/// <summary>VCI object identifier (VCIID) of the device.</summary>
		public long Index { get; private set; }

		public IxxatCan(long index, CanPortBaudRate rate) : base(INTERFACE_VENDOR, DEVICE_PREFIX + index, rate)
		{
			Index = index;
		}

		/// <summary>Accepts four words: type, vendor, "Device" with the VCI identifier and the rate prefix with the rate.</summary>
		public static bool TryParse(string s, out IxxatCan result)
		{
			result = null;
			string[] words = Strings.GetWords(s);
			long index;
			CanPortBaudRate rate;
			if (words.Length == 4
				&& words[0] == INTERFACE_TYPE.ToString()
				&& words[1] == INTERFACE_VENDOR.ToString()
				&& words[2].StartsWith(DEVICE_PREFIX) && long.TryParse(words[2].Substring(DEVICE_PREFIX.Length), out index)
				&& words[3].StartsWith(BAUD_PREFIX) && Enum.TryParse(words[3].Substring(BAUD_PREFIX.Length), out rate))
			{
				result = new IxxatCan(index, rate);
			}
			return result != null;
		}

		/// <summary>Opens the device, its first CAN line in standard mode and a shared message channel.</summary>
		protected override void OpenCan()
		{
			byte btr0;
			switch (Rate)
			{
				case CanPortBaudRate.KBaud50: btr0 = 0x09; break;
				case CanPortBaudRate.KBaud100: btr0 = 0x04; break;
				case CanPortBaudRate.KBaud125: btr0 = 0x03; break;
				case CanPortBaudRate.KBaud250: btr0 = 0x01; break;
				case CanPortBaudRate.KBaud500: btr0 = 0x00; break;
				case CanPortBaudRate.KBaud1000: btr0 = 0x00; break;
				default: throw new NotSupportedException();
			}
			byte btr1 = (Rate == CanPortBaudRate.KBaud1000) ? (byte)0x14 : (byte)0x1C;
			long id = Index;
			Vcinpl.Assert(Vcinpl.vciDeviceOpen(ref id, out device));
			Vcinpl.Assert(Vcinpl.canChannelOpen(device, 0, 0, out channel));
			Vcinpl.Assert(Vcinpl.canChannelInitialize(channel, 1024, 1, 128, 1));
			Vcinpl.Assert(Vcinpl.canChannelActivate(channel, 1));
			Vcinpl.Assert(Vcinpl.canControlOpen(device, 0, out control));
			Vcinpl.Assert(Vcinpl.canControlInitialize(control, Vcinpl.OPMODE_STANDARD, btr0, btr1));
			// Like the other vendors, no identifier passes until AcceptRange opens a range.
			Vcinpl.Assert(Vcinpl.canControlSetAccFilter(control, 0, Vcinpl.ACC_CODE_NONE, Vcinpl.ACC_MASK_NONE));
			Vcinpl.Assert(Vcinpl.canControlStart(control, 1));
		}

		protected override void ClosePort()
		{
			Vcinpl.Assert(Vcinpl.canControlStart(control, 0));
			Vcinpl.Assert(Vcinpl.canControlClose(control));
			Vcinpl.Assert(Vcinpl.canChannelClose(channel));
			Vcinpl.Assert(Vcinpl.vciDeviceClose(device));
		}

		/// <summary>Takes every message still waiting in the receive queue.</summary>
		protected override void FlushPort()
		{
			VcinplCanMessage message;
			while (Vcinpl.canChannelPeekMessage(channel, out message) == VcinplReturnCode.Ok) { }
		}

		protected override void SendFrame(CanFrame frame)
		{
			VcinplCanMessage message = new VcinplCanMessage();
			message.Identifier = frame.Identifier;
			message.Flags = (byte)(frame.Dlc & 0x0F);
			message.Data = new byte[CanFrame.MAX_LENGTH];
			if (frame is RemoteFrame)
				message.Flags |= Vcinpl.FLAG_RTR;
			else
				Buffer.BlockCopy(frame.Data, 0, message.Data, 0, frame.Data.Length);
			Vcinpl.Assert(Vcinpl.canChannelPostMessage(channel, ref message));
		}

		/// <summary>Status messages update the bus state; data frames other than remote requests are returned.</summary>
		protected override void ReceiveFrame(out CanFrame frame, ref CanPortBusState state)
		{
			frame = null;
			VcinplCanMessage message;
			VcinplReturnCode code = Vcinpl.canChannelPeekMessage(channel, out message);
			if (code == VcinplReturnCode.ReceiveQueueEmpty)
				return;
			Vcinpl.Assert(code);
			if (message.Type == VcinplMessageType.Status)
			{
				VcinplCanStatus status = (VcinplCanStatus)message.Data[0];
				if ((status & VcinplCanStatus.BusOff) != 0)
					state = CanPortBusState.Off;
				else if ((status & VcinplCanStatus.ErrorLimit) != 0)
					state = CanPortBusState.Warning;
				else
					state = CanPortBusState.Active;
			}
			else if (message.Type == VcinplMessageType.Data && (message.Flags & Vcinpl.FLAG_RTR) == 0)
			{
				frame = new CanFrame(message.Identifier, Math.Min(message.Flags & 0x0F, CanFrame.MAX_LENGTH), message.Flags & 0x0F, BitConverter.ToUInt64(message.Data, 0));
			}
		}

		/// <summary>The VCI filter takes identifier and RTR bit together, so each identifier is shifted by one.</summary>
		protected override void AcceptRange(uint first, uint last)
		{
			Vcinpl.Assert(Vcinpl.canControlStart(control, 0));
			for (uint value = first; value <= last; value++)
				Vcinpl.Assert(Vcinpl.canControlAddFilterIds(control, 0, value << 1, 0xFFE));
			Vcinpl.Assert(Vcinpl.canControlStart(control, 1));
		}

		/// <summary>Finds the VCI identifiers of the IXXAT devices present.</summary>
		public static long[] Find()
		{
			return CanPortScan<long>.Find(GetAvailable);
		}

		private static long[] GetAvailable()
		{
			List<long> result = new List<long>();
			IntPtr handle;
			if (Vcinpl.vciEnumDeviceOpen(out handle) == VcinplReturnCode.Ok)
			{
				VcinplDeviceInfo info;
				while (Vcinpl.vciEnumDeviceNext(handle, out info) == VcinplReturnCode.Ok)
					result.Add(info.VciObjectId);
				Vcinpl.vciEnumDeviceClose(handle);
			}
			return result.ToArray();
		}
	}
}
