using System;
using System.Linq;

using Selvinex.Common;

namespace Selvinex.IO
{
	/// <summary>Represents a CAN interface.</summary>
	/** Defines the properties and behavior that all CAN interfaces share. This abstract base class uses the template method pattern to separate common configuration and error handling from the specific interfaces. For each card there exists an abstract method that has to be implemented by derived classes. This ensures a consistent behavior for all CAN interfaces and provides convenient methods that assemble the arguments for certain function calls. The type provides events for all interface actions that can be subscribed to by external event handlers. Occurring exceptions are caught and wrapped with a CommunicationPortError instance of appropriate error code. Intended to serve as a base class for types that wrap card specific interfaces. </summary> */
	abstract class CanPort : CommunicationPort
	{
		public const CommunicationPortInterfaceType INTERFACE_TYPE = CommunicationPortInterfaceType.CAN;

		/// <summary>
		/// Prefix that marks the baud rate part in vendor interface strings.
		/// </summary>
		protected const string BAUD_PREFIX = "@";

		/// <summary>The bus state.</summary>
		/** Holds the knowledge about the current bus state of the interface. Each of the CAN modules has features to detect the state of the bus and passes this information via callbacks for this type of event. If no callbacks are available, the state can be invoked manually. By default, the state is expected to be active upon opening the interface. </summary> */
		private CanPortBusState state;

		/// <summary>Abstract method to open the CAN interface.</summary>
		/** Used by the type to open the interface driver. Any special code that has to be executed for initialization has to be added here. </summary> */
		protected abstract void OpenCan();

		/// <summary>CAN transmit.</summary>
		/** Used by the type to transmit a frame. </summary> */
		protected abstract void SendFrame(CanFrame frame);

		/// <summary>CAN receive.</summary>
		/** Used by the type to receive a frame. If no frame is available the frame is null. </summary> */
		protected abstract void ReceiveFrame(out CanFrame frame, ref CanPortBusState state);

		/// <summary>CAN receive acceptance range setup.</summary>
		/** Used by the type to set the receive acceptance range. Usually only standard frames with identifier within this range are received. This property may be varied at runtime to request messages selectively. </summary> */
		protected abstract void AcceptRange(uint first, uint last);

		/// <summary>
		/// The base class receives the CAN interface type itself, so every derived port is a CAN
		/// port regardless of vendor.
		/// </summary>
		protected CanPort(CommunicationPortInterfaceVendor vendor, string channel, CanPortBaudRate rate) : base(CommunicationPortInterfaceType.CAN, vendor, channel)
		{
			Rate = rate;
		}

		/// <summary>Gets the transmission rate.</summary>
		/** <returns> Gets the transmission rate.</returns> */
		public CanPortBaudRate Rate { get; private set; }

		public override string ToString()
		{
			// The rate is printed as the prefix and its integer enum value in bps, the form the
			// vendor TryParse methods read back.
			return Strings.WordSequence
			(
				base.ToString(), BAUD_PREFIX + (int)Rate
			);
		}

		/// <summary>Attempts to parse a given string for a CAN interface.</summary>
		/** Since interface strings are varying between the different card providers, this function is a convenient way to parse all known CAN interfaces. Strings of documentation examples still have to be copied and pasted. There are many ways for syntax errors. </summary> */
		public static bool TryParse(string s, out CanPort result)
		{
			// The vendor parsers are tried in a fixed order and the first one that accepts the
			// string wins, so a string matching several formats is taken by the earliest vendor in
			// this chain.
			result = null;

			EsdCan esdCan;
			if (EsdCan.TryParse(s, out esdCan))
			{
				result = esdCan;
			}
			else
			{
				VectorCan vectorCan;
				if (VectorCan.TryParse(s, out vectorCan))
				{
					result = vectorCan;
				}
				else
				{
					PeakCan peakCan;
					if (PeakCan.TryParse(s, out peakCan))
					{
						result = peakCan;
					}
					else
					{
						IxxatCan ixxatCan;
						if (IxxatCan.TryParse(s, out ixxatCan))
						{
							result = ixxatCan;
						}
						else
						{
							SoftingCan softingCan;
							if (SoftingCan.TryParse(s, out softingCan))
							{
								result = softingCan;
							}
						}
					}
				}
			}

			// False with a null result when no vendor parser accepts the string, including unknown
			// formats.
			return result != null;
		}

		/// <summary>Calls the abstract method and defines the initial bus state.</summary>
		/** <see cref="OpenCan"/> */
		protected override void OpenPort()
		{
			OpenCan();

			// Set after OpenCan returns, so a failed open leaves the previous state unchanged; the
			// bus is assumed active on every successful open.
			state = CanPortBusState.Active;
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>Represents a frame to be send by the port.</summary>
		/** An event is raised if the frame has been passed to the drivers interface. Every port wrapping command to send a message will generate such an event. </summary> */
		public class SendEvent : TimeEvent
		{
			public SendEvent(CanPort port, CanFrame frame) : base(port)
			{
				Frame = frame;
			}

			/// <summary>Gets the frame.</summary>
			/** <returns> The frame instance.</returns> */
			public CanFrame Frame { get; private set; }

			public override string ToString()
			{
				return Strings.WordSequence(base.ToString(), Frame);
			}
		}

		/// <summary>Transmits a CAN frame.</summary>
		/** Passes a given frame to the derived class to send the frame over the TX port. In all cases where the frame has been successfully handed to the driver, an event is raised. </summary> */
		public void Send(CanFrame frame)
		{
			try
			{
				lock (logger)
				{
					// Any exception from the driver is wrapped with CanPortErrorCode.SendFailed;
					// in that case no SendEvent is raised, so listeners only see frames that
					// reached the driver.
					SendFrame(frame);
				}
			}
			catch (Exception catched)
			{
				throw new CommunicationPortError(CanPortErrorCode.SendFailed, this, catched);
			}

			// The event is raised outside the try block and after the lock is released, so an
			// exception thrown by a subscriber is not wrapped as SendFailed and a slow listener
			// does not hold the driver lock.
			OnSend(new SendEvent(this, frame));
		}

		/// <summary>
		/// Each event starts with an empty static handler, so it is never null and can be raised
		/// without a null check even with no subscribers.
		/// </summary>
		public event Action<SendEvent> OnSend = OnSend_Default;

		private static void OnSend_Default(SendEvent s)
		{
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>Represents a received frame of a port.</summary>
		/** An event is raised if a new frame is available on a port. Every port subscribing to this event will be informed about new frame data. </summary> */
		public class ReceiveEvent : TimeEvent
		{
			public ReceiveEvent(CanPort port, CanFrame frame) : base(port)
			{
				Frame = frame;
			}

			/// <summary>Gets the frame.</summary>
			/** <returns> The frame instance.</returns> */
			public CanFrame Frame { get; private set; }

			public override string ToString()
			{
				return Strings.WordSequence(base.ToString(), Frame);
			}
		}

		/// <summary>Receives a CAN frame.</summary>
		/** Retrieves a reception from the derived class and passes it to the subscribers. In all cases where a reception is available, the listeners are informed. </summary> */
		public bool Receive(out CanFrame frame)
		{
			// Snapshot of the bus state before the driver call, so a change reported through the
			// ref parameter can be detected and raised once as a StateEvent.
			CanPortBusState stateEntered = state;

			try
			{
				lock (logger)
				{
					// The state field is passed by reference so the driver can update it directly
					// during the receive; the lock on logger serializes all driver calls of this
					// port.
					ReceiveFrame(out frame, ref state);
				}
			}
			catch (Exception catched)
			{
				throw new CommunicationPortError(CanPortErrorCode.ReceiveFailed, this, catched);
			}

			// A state event is raised only on a change, so repeated polls in the same state stay
			// silent; a return from a non-active state to Active counts as a change and is
			// reported too.
			if (state != stateEntered)
			{
				OnState(new StateEvent(this, state));
			}

			// The derived class leaves the frame null when nothing was received; listeners are
			// informed only about real frames, and the return value mirrors this.
			if (frame != null)
			{
				OnReceive(new ReceiveEvent(this, frame));
			}

			return frame != null;
		}

		public event Action<ReceiveEvent> OnReceive = OnReceive_Default;

		private static void OnReceive_Default(ReceiveEvent r)
		{
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>Represents a change of the bus state of a port.</summary>
		/** An event is raised if the state of the bus changes. From the last non-active state to an active state this event is also raised because it is an important information. Every port subscribing to this event will be informed about state changes. </summary> */
		public class StateEvent : TimeEvent
		{
			public StateEvent(CanPort port, CanPortBusState state) : base(port)
			{
				State = state;
			}

			/// <summary>Gets the state.</summary>
			/** <returns> The state enumeration value.</returns> */
			public CanPortBusState State { get; private set; }

			public override string ToString()
			{
				return Strings.WordSequence(base.ToString(), State);
			}
		}

		public event Action<StateEvent> OnState = OnState_Default;

		private static void OnState_Default(StateEvent s)
		{
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>Represent an update to the receive range of the port.</summary>
		/** An event is raised if the receiver range has been updated with a valid range. Every port subscribing to this event can use this information to update thier behavior on calls to the Receive function. </summary> */
		public class AcceptEvent : TimeEvent
		{
			public AcceptEvent(CanPort port, uint first, uint last) : base(port)
			{
				First = first;
				Last = last;
			}

			/// <summary>Gets the first value of the range.</summary>
			/** <returns> The value of the first identifier of the range.</returns> */
			public uint First { get; private set; }

			/// <summary>Gets the last value of the range.</summary>
			/** <returns> The value of the last identifier of the range.</returns> */
			public uint Last { get; private set; }

			public override string ToString()
			{
				return Strings.WordSequence
				(
					base.ToString(), First.ToString("X"), Last.ToString("X")
				);
			}
		}

		/// <summary>Sets the receive acceptance range of the port.</summary>
		/** Receiving all messages on the bus can cause buffer overflows if the traffic on the bus becomes too high. It is important to reduce traffic by properly closing connections to devices. Nevertheless, this function allows to restict the reception to the standard identifier range of the passed connection. This ensures that only devices that are of interest are reported to the application. Extended frames are not affected by this function at all. </summary> */
		public void Accept(uint first, uint last)
		{
			try
			{
				lock (logger)
				{
					AcceptRange(first, last);
				}
			}
			catch (Exception catched)
			{
				throw new CommunicationPortError(CanPortErrorCode.AcceptFailed, this, catched);
			}

			// Raised only after the driver accepted the range, so subscribers never see a range
			// that failed to apply.
			OnAccept(new AcceptEvent(this, first, last));
		}

		public event Action<AcceptEvent> OnAccept = OnAccept_Default;

		private static void OnAccept_Default(AcceptEvent a)
		{
		}

		/////////////////////////////////////////////////////////////////////////////////

		/// <summary>Override to also subscribe to CAN port events.</summary>
		/** <see cref="CommunicationPort.Subscribe(IListener)"/> */
		public override void Subscribe(IListener listener)
		{
			base.Subscribe(listener);

			// Each listener gets the same handler on all four events; Unsubscribe removes them in
			// the same way, so a listener subscribed twice must be unsubscribed twice.
			OnSend += listener.OnEvent;
			OnReceive += listener.OnEvent;
			OnState += listener.OnEvent;
			OnAccept += listener.OnEvent;
		}

		/// <summary>Override to also unsubscribe from CAN port events.</summary>
		/** <see cref="CommunicationPort.Unsubscribe(IListener)"/> */
		public override void Unsubscribe(IListener listener)
		{
			base.Unsubscribe(listener);

			OnSend -= listener.OnEvent;
			OnReceive -= listener.OnEvent;
			OnState -= listener.OnEvent;
			OnAccept -= listener.OnEvent;
		}
	}
}
