using System;
using System.Threading;
using Selvinex.Flash;
using Selvinex.Common;
using Selvinex.Hardware;
using Smp;

namespace Selvinex.SMP
{
	/// <summary>
	/// A high level command executer bound to a specific module.
	/// </summary>
	internal abstract partial class ProtocolModule
	{
		#region Private data members
		/// <summary>Module Bus Address</summary>
		private byte address;
		/// <summary>Socket used to communicate with the module.</summary>
		private ProtocolSocket socket;
		/// <summary>Module Briefing</summary>
		private ModuleSummary moduleInfo;
		#endregion

		#region Properties
		/// <summary>Module Bus Address</summary>
		public byte Address
		{
			get { return address; }
			private set { address = value; }
		}

		/// <summary>Socket used to communicate with the module.</summary>
		public ProtocolSocket Socket
		{
			get { return socket; }
			private set { socket = value; }
		}

		/// <summary>Module Briefing</summary>
		public ModuleSummary Summary
		{
			get { return moduleInfo; }
			protected set { moduleInfo = value; }
		}

		/// <summary>Query the module information and update <see cref="Summary"/>.</summary>
		public abstract ModuleSummary RefreshSummary();
		#endregion

		#region Construction / destruction
		#region ModuleSummary
		/// <summary>Module Information.</summary>
		public struct ModuleSummary
		{
			/// <summary>Specific Type</summary>
			public string TypeName;
			/// <summary>Order Number</summary>
			public uint OrderNumber;
			/// <summary>Protocol Version</summary>
			public ushort ProtocolVersion;
			/// <summary>Hardware Version</summary>
			public ushort HardwareVersion;
			/// <summary>Detailed firmware version to identify special variants. Only the third byte is relevant for updates.</summary>
			public ushort FirmwareVersion;
			/// <summary>Firmware Timestamp</summary>
			public string FirmwareTimestamp;
			/// <summary>NULL-terminated identifier for the firmware. This field might contain arbitrary ASCII data, e.g. a firmware number or a date</summary>
			public string FirmwareIdentifier;

			/// <summary>
			/// Convert the libraries own more specific module information structure
			/// to the sleaker and simpler interface.
			/// </summary>
			public ModuleSummary(ModuleInfo info) : this()
			{
				TypeName = info.TypeName;
				OrderNumber = info.OrderNumber;
				ProtocolVersion = info.ProtocolVersion;
				HardwareVersion = info.HardwareVersion;
				FirmwareVersion = info.FirmwareVersion;
				FirmwareTimestamp = info.FirmwareTimestamp;
				FirmwareIdentifier = info.FirmwareIdentifier;
			}
		}
		#endregion

		/// <summary>
		/// The kind of thing that might go wrong while talking to or about a module.
		/// </summary>
		protected enum ErrorCode
		{
			/// <summary>The module does not respond (at all) to the query.</summary>
			NoResponse,
			/// <summary>The module sent an error response message for the query.</summary>
			ErrorResponse,
			/// <summary>The module did not respond according to protocol, but something was received.</summary>
			NotProtocolCompliant,
			/// <summary>The encapsulated data has an unexpected length.</summary>
			WrongLength,
			/// <summary>Not supported.</summary>
			NotSupported,
			/// <summary>Invalid identification.</summary>
			WrongIdentification,
			/// <summary>The module sent no message in time.</summary>
			NoMessage,
		};

		/// <summary>
		/// Create a <see cref="ProtocolModule"/> representing the <b>module</b>
		/// online via the <b>socket</b> and initially download its properties.
		/// </summary>
		public static ProtocolModule Initialize(byte address, ProtocolSocket socket)
		{
			ResponseMessage response;
			RequestMessage message;

			// Three queries run in order and each runs only if the one before was answered; the
			// GET_CONFIG reply is the one used below to decide which class to instantiate.
			message = new RequestMessage(address, CmdCode.GET_STATE);
			bool answered = socket.Query(message, out response);
			if (answered)
			{
				message = new RequestMessage(address, CmdCode.CMD_FAST_STOP);
				answered = socket.Query(message, out response);
			}
			if (answered)
			{
				message = new RequestMessage(address, CmdCode.GET_CONFIG);
				answered = socket.Query(message, out response);
			}
			// If any of the three goes unanswered, message still holds the request that failed, so
			// the error names that command.
			if (!answered)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, message.Address, message.Command));
			if (response is ErrorNotification)
			{
				// A module that rejects GET_CONFIG as an unknown command or wrong parameter falls
				// back to a RobustModule, which starts with an empty summary and then fills it in.
				if ((response as ErrorNotification).Error == Smp.ErrorCode.INFO_UNKNOWN_COMMAND
					|| (response as ErrorNotification).Error == Smp.ErrorCode.INFO_WRONG_PARAMETER)
				{
					RobustModule module = new RobustModule(address, socket, new ModuleSummary());
					module.RefreshSummary();
					return module;
				}
			}
			/// Use the module info to decide which object to instantiate. It is
			/// important to retrieve module info first to avoid confusion in the case
			/// of a broadcast address.
			if (response is ModuleInfo)
			{
				ModuleSummary info = new ModuleSummary(response as ModuleInfo);

				// Only the PTA board family is supported; any other firmware identifier throws
				// NotSupported.
				switch (InfoView.ParseBoardType(info.FirmwareIdentifier))
				{
				case InfoView.BoardType.Pta:
					/// Query PTA configuration.
					message = new RequestMessage(address, CmdCode.GET_CONFIG, new byte[] { (byte)ParamList.SECT_CONFIG });
					if (!socket.Query(message, out response))
						throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, message.Address, message.Command));
					if (response is ErrorNotification)
						throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, message.Address, message.Command, (response as ErrorNotification).Error));
					// The reply holds one leading byte before the configuration, so the data must
					// be DATA_LENGTH + 1 long and parsing starts at offset 1.
					if (response.Data.Length != (PtaConfiguration.DATA_LENGTH + 1))
						throw new ErrorInfo(Localizer.GetString(ErrorCode.WrongLength, message.Address, message.Command, response.Data.Length));
					return new PtaModule(address, socket, info, PtaConfiguration.Create(response.Data, 1));
				default:
					throw new ErrorInfo(Localizer.GetString(ErrorCode.NotSupported, address, info.FirmwareIdentifier));
				}
			}
			// Reached when the reply was neither a ModuleInfo nor one of the two accepted error
			// codes.
			throw new ErrorInfo(Localizer.GetString(ErrorCode.WrongIdentification, message.Address));
		}
		#endregion

		#region Remote function execution
		/// <summary>Send a fire-and-forget message.</summary>
		public void Send(CmdCode command, byte[] request)
		{
			Socket.Send(new RequestMessage(Address, command, request));
		}

		/// <summary>Send a fire-and-forget message.</summary>
		public void Send(CmdCode command)
		{
			Socket.Send(new RequestMessage(Address, command));
		}

		/// <summary>
		/// Execute a command procedure with optional request data and receive the
		/// response data.
		/// </summary>
		public byte[] Execute(CmdCode command, byte[] request)
		{
			ResponseMessage response;
			if (!Socket.Query(new RequestMessage(Address, command, request), out response))
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, Address, command));
			// CMD_FAST_STOP never throws on an error reply, and neither does CMD_HWTEST with the
			// two byte request 0xffff; in both cases the error reply's data is returned to the
			// caller as it is.
			if (response is ErrorNotification && command != CmdCode.CMD_FAST_STOP)
				if (command != CmdCode.CMD_HWTEST || request.Length != 2 || BitConverter.ToUInt16(request, 0) != 0xffff)
					throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, command, (response as ErrorNotification).Error));
			return response.Data;
		}

		/// <summary>
		/// Execute a command procedure without request data but with
		/// response data.
		/// </summary>
		public byte[] Execute(CmdCode command)
		{
			return Execute(command, new byte[0]);
		}

		/// <summary>
		/// Execute a command procedure with request and response data.
		/// </summary>
		public byte[] Execute(CmdCode command, byte[] request, byte response)
		{
			byte[] b = Execute(command, request);
			// The response length is a byte, so this check can only ask for replies of 0 to 255
			// bytes.
			if (b.Length != response)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.WrongLength, Address, command, b.Length));
			return b;
		}

		/// <summary>
		/// Execute a command procedure without request data and with binary response data.
		/// </summary>
		public byte[] Execute(CmdCode command, byte response)
		{
			return Execute(command, new byte[0], response);
		}

		/// <summary>
		/// Wait for the module to send something else than responses.
		/// </summary>
		public void Await(int duration)
		{
			// Returns on the first message from this address, whatever it is; messages from other
			// addresses are read and dropped. Throws NoMessage once the duration has run out.
			DateTime a = DateTime.Now;
			DateTime b = a.AddMilliseconds(duration);
			ResponseMessage m;
			do
			{
				if (Socket.Receive(out m))
				{
					if (m.Address == Address)
						return;
					else
						Thread.Sleep(0);
				}
				else
					Thread.Sleep(1);
			} while (b > DateTime.Now);

			throw new ErrorInfo(Localizer.GetString(ErrorCode.NoMessage, Address));
		}

		/// <summary>
		/// Ping the module with the given duration.
		/// </summary>
		public void Ping(int duration)
		{
			DateTime a = DateTime.Now;
			DateTime b = a.AddMilliseconds(duration);
			ResponseMessage m;
			do
			{
				/// This command code is not used in normal operation.
				Socket.Send(new RequestMessage(Address, CmdCode.UNKNOWN_COMMAND_00));
				// Each ping waits up to 200 ms for a reply before it is sent again, and never
				// waits past the overall deadline. With a duration of 500 that means about three
				// pings.
				System.DateTime t = System.DateTime.Now;
				System.DateTime c = t.AddMilliseconds(200);
				while (b > DateTime.Now && c > DateTime.Now)
				{
					if (Socket.Receive(out m))
					{
						if (m.Address == Address)
							return;
						else
							Thread.Sleep(0);
					}
					else
						Thread.Sleep(1);
				}
			} while (b > DateTime.Now);

			throw new ErrorInfo(Localizer.GetString(ErrorCode.NoMessage, Address));
		}
		#endregion

		#region Procedure wrappers
		/// <summary>
		/// GET_STATE
		/// </summary>
		public void GetState(out StateFlags state, out Smp.ErrorCode error)
		{
			// The request is five zero bytes, and the reply must be exactly two bytes: the state
			// flags, then the error code.
			byte[] response = Execute(CmdCode.GET_STATE, new byte[5], 2);
			state = (StateFlags)response[0];
			error = (Smp.ErrorCode)response[1];
		}

		/// <summary>
		/// CHANGE_USER
		/// </summary>
		public void ChangeUser(byte[] password, out UserType user)
		{
			// The reply must be three bytes long, and the user type is taken from the last one.
			byte[] response = Execute(CmdCode.CHANGE_USER, password, 3);
			user = (UserType)response[2];
		}

		/// <summary>
		/// CHANGE_USER
		/// </summary>
		public void ChangeUser(string password, out UserType user)
		{
			// The ASCII encoding turns every non-ASCII character into '?', so such passwords do
			// not reach the module as typed.
			ChangeUser(System.Text.Encoding.ASCII.GetBytes(password), out user);
		}

		/// <summary>
		/// CHANGE_USER
		/// </summary>
		public UserType ChangeUser(byte[] password)
		{
			UserType user;
			ChangeUser(password, out user);
			return user;
		}

		/// <summary>
		/// CHANGE_USER
		/// </summary>
		public UserType ChangeUser(string password)
		{
			return ChangeUser(System.Text.Encoding.ASCII.GetBytes(password));
		}

		/// <summary>
		/// HARDWARE_TEST
		/// </summary>
		public byte[] HardwareTest(TestCode code, byte[] parameters, byte response)
		{
			// The test code goes first as a two byte value ahead of the parameters, and the reply
			// must be response + 2 bytes long. The low byte of the test code is echoed at index
			// Length - 2, and a mismatch is reported as an error response.
			byte[] data = Execute(CmdCode.CMD_HWTEST, Bytes.Combine(BitConverter.GetBytes((ushort)code), parameters), (byte)(response + 2));
			
			if (data[data.Length - 2] != (int)code)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, code, (TestCode)data[data.Length - 2]));
			return Bytes.Extract(data, (int)response);
		}

		/// <summary>
		/// HARDWARE_TEST
		/// </summary>
		public byte[] HardwareTest(TestCode code, byte response)
		{
			return HardwareTest(code, new byte[0], response);
		}

		/// <summary>
		/// HARDWARE_TEST
		/// </summary>
		public void HardwareTest(TestCode code)
		{
			// The two data bytes of the reply are ignored; only the echo check matters here.
			byte[] none = HardwareTest(code, 2);
		}
		#endregion
	}
}
