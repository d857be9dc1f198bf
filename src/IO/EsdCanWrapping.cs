using System;
using System.Collections.Generic;
using System.Linq;

using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
	/// Represents an ESD CAN bus adapter's communication port.
	internal class EsdCan : CanPort
	{
		/// Interface vendor for ESD CAN ports
		public const CommunicationPortInterfaceVendor INTERFACE_VENDOR = CommunicationPortInterfaceVendor.ESD;
		/// Net identification prefix
		private const string NET_PREFIX = "Net";
		/// Bus state event identifier
		private const uint STATE_EVENT = 0x40000000;
		/// Remote frame data length code mask
		private const byte RTR_FRAME = 0x10;


		private IntPtr handle;
		private byte net;
		/// Access type of the Net property.
		public byte Net
		{
			get { return net; }
			private set { net = value; }
		}


		/// Initializes a new instance of the <see cref="EsdCan"/> class.
		/// <param name="net">Net index</param>
		public EsdCan(byte net, CanPortBaudRate rate) : base(INTERFACE_VENDOR, NET_PREFIX + net, rate)
		{
			Net = net;
		}

		/// Attempts to parse the specified <see cref="System.String"/> into an instance of the <see cref="EsdCan"/> class.
		public static bool TryParse(string s, out EsdCan result)
		{ result = null;
			// Accepts exactly four words in the form "CAN ESD Net<n> <baud prefix><rate>"; any
			// other count or order leaves result null.
			string[] data = Strings.GetWords(s);
			if (data.Length == 4)
			{ byte u08Net;
				CanPortBaudRate baud;
				if ((data[0] == CommunicationPortInterfaceType.CAN.ToString())
					&& (data[1] == CommunicationPortInterfaceVendor.ESD.ToString())
					&& (data[2].StartsWith(NET_PREFIX)) && byte.TryParse(data[2].Substring(NET_PREFIX.Length), out u08Net)
					&& (data[3].StartsWith(BAUD_PREFIX)) && Enum.TryParse<CanPortBaudRate>(data[3].Substring(BAUD_PREFIX.Length), out baud))
					result = new EsdCan(u08Net, baud); }
			return result != null; }


		/// Open the communication port object.
		protected override void OpenCan()
		{ Ntcan.Assert(Ntcan.canOpen(Net, 0, 1, 1000, 1000, 0, out handle));
			switch (Rate)
			{ case CanPortBaudRate.KBaud50:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit50000));
					break;
				case CanPortBaudRate.KBaud100:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit100000));
					break;
				case CanPortBaudRate.KBaud125:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit125000));
					break;
				case CanPortBaudRate.KBaud250:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit250000));
					break;
				case CanPortBaudRate.KBaud500:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit500000));
					break;
				case CanPortBaudRate.KBaud1000:
					Ntcan.Assert(Ntcan.canSetBaudrate(handle, NtcanBaudrateCode.Bit1000000));
					break;
				default:
					throw new NotSupportedException(); }
			// Registering STATE_EVENT as an identifier makes the driver deliver bus state changes
			// as messages, which ReceiveFrame then picks out.
			Ntcan.Assert(Ntcan.canIdAdd(handle, STATE_EVENT)); }

		/// Close the communication port object.
		protected override void ClosePort()
		{ Ntcan.Assert(Ntcan.canClose(handle)); }

		/// Flushes the communication port receive fifo.
		protected override void FlushPort()
		{ Ntcan.Assert(Ntcan.canIoctl(handle, NtcanIoctlCode.FlushRxFifo, null)); }


		/// Transmit a single data frame.
		protected override void SendFrame(CanFrame frame)
		{ NtcanCanMessage message = new NtcanCanMessage();
			message.Identifier = frame.Identifier;
			// The low nibble of Flags carries the data length code, and RTR_FRAME is or-ed into
			// the same byte for remote frames.
			message.Flags = frame.Dlc;
			if (frame is RemoteFrame)
				message.Flags |= RTR_FRAME; else
				message.Frame = frame.Value;
			// The count is passed by reference; a single message is written per call.
			Int32 count = 1;
			Ntcan.Assert(Ntcan.canWrite(handle, new NtcanCanMessage[] { message }, ref count, IntPtr.Zero)); }

		/// Receive a single data frame.
		protected override void ReceiveFrame(out CanFrame frame, ref CanPortBusState state)
		{ frame = null;
			Int32 count;
			Ntcan.Assert(Ntcan.canIoctl(handle, NtcanIoctlCode.GetRxMsgCount, out count));
			// Polling the receive count first keeps canTake from being called on an empty fifo, so
			// the method returns with a null frame instead.
			if (count > 0)
			{ count = 1;
				NtcanCanMessage[] messages = new NtcanCanMessage[count];
				Ntcan.Assert(Ntcan.canTake(handle, messages, ref count));
				if (count > 0)
				{ if (messages[0].Identifier == STATE_EVENT)
					{ switch ((messages[0].Frame >> 8) & 0xFFUL)
						{ case 0x00:
								state = CanPortBusState.Active;
								break;
							case 0x40:
								state = CanPortBusState.Warning;
								break;
							case 0x80:
								state = CanPortBusState.Passive;
								break;
							case 0xC0:
								state = CanPortBusState.Off;
								break; } }
						else
						{ if ((messages[0].Flags & RTR_FRAME) == 0)
							frame = new CanFrame(messages[0].Identifier, (byte)Math.Min(messages[0].Flags & 0xF, 8), (byte)(messages[0].Flags & 0xF), messages[0].Frame); } } } }

		/// Open a specified range of CAN identifiers for receiption.
		protected override void AcceptRange(uint first, uint last)
		{ for (uint value = first; value <= last; value++)
				Ntcan.Assert(Ntcan.canIdAdd(handle, value)); }

		/// Returns net indecies of all available ESD instances by means of a background scan.
		public static byte[] Find()
		{ EsdCanScan scan = new EsdCanScan();
			scan.Launch();
			// The scan runs on a background task and is given 3000 ms; if it has not finished by
			// then, Result keeps its initial empty array.
			scan.Terminate(3000);
			return scan.Result; }
	}


	/// Lists all the available ESD net indecies.
	internal class EsdCanScan : Common.TaskThread
	{
		/// Net indecies result
		public byte[] Result = new byte[0];

		/// Executes the scan task.
		protected override void ExecuteTask()
		{ Result = GetAvailable(); }


		/// Returns net indecies of all available ESD instances.
		public static byte[] GetAvailable()
		{
			List<byte> result = new List<byte>();
			// Nets 0 to 100 inclusive are probed, and a net counts as available when canOpen
			// returns 0; its handle is closed again at once.
			for (byte u08Net = 0; u08Net <= 100; u08Net++)
			{ IntPtr handle;
				if (Ntcan.canOpen(u08Net, 0, unchecked(0 - 1), unchecked(0 - 1), 0, 0, out handle) == 0)
				{ result.Add(u08Net);
					Ntcan.canClose(handle); } }
			return result.ToArray(); }
	}
}
