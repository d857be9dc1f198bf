using System;
using System.Threading;

using Selvinex.Common;

namespace Selvinex.IO
{
	/// Represents a target convenient communication port with only raw data streaming semantics.
	public abstract class FlowPort : CommunicationPort
	{
		/// Provides data for an event when data is sent.
		/// Send event object.
		public class SendEvent : TimeEvent
		{
			public SendEvent(FlowPort port, byte[] data) : base(port)
			{ Data = data; }

			private byte[] data;
			/// Access type of the Data property.
			/// Data sent.
			public byte[] Data
			{
				get { return data; }
				private set { data = value; }
			}


			/// Returns a string that represents the current event.
			public override string ToString()
			{ return Strings.WordSequence(base.ToString(), BitConverter.ToString(Data)); }
		}

		/// Provides data for an event when data is received.
		/// Receive event object.
		public class ReceiveEvent : TimeEvent
		{
			public ReceiveEvent(FlowPort port, byte[] data) : base(port)
			{ Data = data; }

			private byte[] data;
			/// Access type of the Data property.
			/// Data received.
			public byte[] Data
			{
				get { return data; }
				private set { data = value; }
			}


			/// Returns a string that represents the current event.
			public override string ToString()
			{ return Strings.WordSequence(base.ToString(), BitConverter.ToString(Data)); }
		}


		/// Action of send event type.
		/// Send event delegate.
		private Action<SendEvent> onSend;
		/// Action of receive event type.
		/// Receive event delegate.
		private Action<ReceiveEvent> onReceive;

		/// Send a chunk of the raw data through the communication port.
		/// Data to be written.
		protected abstract void SendData(byte[] data);
		/// Receive a chunk of the raw data from the communication port.
		/// Maximum number of bytes which should be read.
		/// Data which have been read, otherwise null value if no data available.
		protected abstract void ReceiveData(int limit, out byte[] data);


		/// Creates a new communication port as a copy of a specified instance under a specified interface vendor.
		/// Communication port interface type.
		/// Communication port interface vendor.
		/// Communication port channel data.
		protected FlowPort(CommunicationPortInterfaceType type, CommunicationPortInterfaceVendor vendor, string channel) : base(type, vendor, channel)
		{ onSend = dummyFunction1; onReceive = dummyFunction2; }

		/// Attempts to parse the specified <see cref="System.String"/> into an instance of the <see cref="FlowPort"/> class.
		public static bool TryParse(string s, out FlowPort result)
		{ result = null;
			SerialPort serial;
			if (SerialPort.TryParse(s, out serial))
				result = serial;
			else
			{ TcpPort tcp;
				if (TcpPort.TryParse(s, out tcp))
					result = tcp; }
			return result != null; }


		/// Occurs when some amount of the data bytes was sent.
		public event Action<SendEvent> OnSend
		{ add
			{ Action<SendEvent> comparand, previous = onSend;
				do
				{ comparand = previous;
					Action<SendEvent> value2 = (Action<SendEvent>)Delegate.Combine(comparand, value);
					previous = Interlocked.CompareExchange(ref onSend, value2, comparand); }
				while (previous != comparand); }
			remove
			{ Action<SendEvent> comparand, previous = onSend;
				do
				{ comparand = previous;
					Action<SendEvent> value2 = (Action<SendEvent>)Delegate.Remove(comparand, value);
					previous = Interlocked.CompareExchange(ref onSend, value2, comparand); }
				while (previous != comparand); } }

		/// Occurs when some amount of the data bytes was received.
		public event Action<ReceiveEvent> OnReceive
		{ add
			{ Action<ReceiveEvent> comparand, previous = onReceive;
				do
				{ comparand = previous;
					Action<ReceiveEvent> value2 = (Action<ReceiveEvent>)Delegate.Combine(comparand, value);
					previous = Interlocked.CompareExchange(ref onReceive, value2, comparand); }
				while (previous != comparand); }
			remove
			{ Action<ReceiveEvent> comparand, previous = onReceive;
				do
				{ comparand = previous;
					Action<ReceiveEvent> value2 = (Action<ReceiveEvent>)Delegate.Remove(comparand, value);
					previous = Interlocked.CompareExchange(ref onReceive, value2, comparand); }
				while (previous != comparand); } }


		/// Write a chunk of the raw data into the communication port.
		/// Data to be written.
		public void Send(byte[] data)
		{ try
			{ lock (logger) SendData(data); }
			catch (Exception ex)
			{ throw new CommunicationPortError(FlowPortErrorCode.SendFailed, this, ex); }
			// The send event is raised only after a successful write and outside the lock, so a
			// slow listener does not hold up other port access.
			onSend(new SendEvent(this, data)); }

		/// Read a chunk of the raw data from the communication port.
		/// Maximum number of bytes to be read.
		/// Data to be read if total amount of data equal to 1 or more bytes is available, otherwise null value.
		public bool Receive(int limit, out byte[] data)
		{ try
			{ lock (logger) ReceiveData(limit, out data); }
			catch (Exception ex)
			{ throw new CommunicationPortError(FlowPortErrorCode.ReceiveFailed, this, ex); }
			// A null buffer means nothing was available, and then no receive event is raised.
			if (data != null)
				onReceive(new ReceiveEvent(this, data));
			return data != null; }


		/// Subscribes a received into sent and received data events.
		public override void Subscribe(IListener listener)
		{ base.Subscribe(listener);
			// A listener gets both data events on top of the base events; Unsubscribe must remove
			// exactly the same handlers.
			OnSend += listener.OnEvent;
			OnReceive += listener.OnEvent; }

		/// Unsubscribes a received from sent and received data events.
		public override void Unsubscribe(IListener listener)
		{ base.Unsubscribe(listener);
			OnSend -= listener.OnEvent;
			OnReceive -= listener.OnEvent; }


		/// This event handling function throws away the use event notification data.
		/// Event notification data.
		private static void dummyFunction1(SendEvent arg)
		{ }

		/// This event handling function throws away the use event notification data.
		/// Event notification data.
		private static void dummyFunction2(ReceiveEvent arg)
		{ }
	}
}
