using System;
using Selvinex.Common;
using Smp;

namespace Selvinex.SMP
{
	/// <summary>
	/// A high level command executer bound to an initialized PTA module.
	/// </summary>
	internal class PtaModule : ProtocolModule
	{
		#region Private data members
		/// <summary>The configuration for future SET_STATE commands.</summary>
		public PtaConfiguration Configuration;
		#endregion

		#region Construction / destruction
		public PtaModule(byte address, ProtocolSocket socket, ModuleSummary summary, PtaConfiguration configuration) : base(address, socket, summary)
		{
			Configuration = configuration;
		}

		/// <summary>A PTA specific string representation for the parent shell.</summary>
		public override string ToString()
		{
			// Configuration and Socket.Port must not be null, or this throws.
			return Strings.WordSequence(Summary.TypeName, Configuration.Device.Controller.DeviceSerNo, Address, Socket.Port.Channel);
		}
		#endregion

		#region ProtocolModule overrides
		/// <summary>
		/// Replaces the empty <see cref="Summary"/> based on the response.
		/// </summary>
		public override ProtocolModule.ModuleSummary RefreshSummary()
		{
			// The reply to GET_CONFIG without a section byte must be a ModuleInfo; anything else
			// is reported as not protocol compliant.
			RequestMessage message = new RequestMessage(Address, CmdCode.GET_CONFIG);
			ResponseMessage response;
			if (!Socket.Query(message, out response))
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, Address, message.Command));
			if (response is ErrorNotification)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, message.Command, (response as ErrorNotification).Error));
			if (!(response is ModuleInfo))
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NotProtocolCompliant, Address, message.Command));
			return Summary = new ModuleSummary(response as ModuleInfo);
		}
		#endregion
		#region Procedure wrappers
		/// <summary>
		/// GET_STATE
		/// </summary>
		public void GetState(out float position, out float velocity, out float current, out StateFlags state, out Smp.ErrorCode error)
		{
			byte[] request = new byte[5];
			/// Set a complete mask to read all flags.
			request[4] = 7;
			byte[] response = Execute(CmdCode.GET_STATE, request, 14);

			// In integer units the raw Int32 is converted to float, and values above 2^24 in size
			// lose precision.
			position = Configuration.IntegerUnits ? (float)BitConverter.ToInt32(response, 0) : BitConverter.ToSingle(response, 0);
			velocity = Configuration.IntegerUnits ? BitConverter.ToInt32(response, 4) : BitConverter.ToSingle(response, 4);
			current = Configuration.IntegerUnits ? BitConverter.ToInt32(response, 8) : BitConverter.ToSingle(response, 8);

			state =	(StateFlags)response[12];
			error = (Smp.ErrorCode)response[13];
		}

		/// <summary>
		/// SET_CONFIG:CONFIG
		/// </summary>
		public void SetConfiguration(PtaConfiguration configuration)
		{
			// Checksums are recomputed for the module's firmware version before sending, and this
			// changes the configuration object passed in.
			configuration.AdjustChecksums(Summary.FirmwareVersion);
			byte[] response = Execute(CmdCode.SET_CONFIG, Bytes.Combine(new byte[] { (byte)ParamList.SECT_CONFIG }, configuration.ToBytes()), 3);
			/// The received configuration is supposed to be verified by PTA devices.
			if (response[response.Length - 1] != (byte)ParamList.SECT_CONFIG)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, ParamList.SECT_CONFIG, (ParamList)response[response.Length - 1]));
			Configuration = configuration;
		}

		/// <summary>
		/// GET_CONFIG:CONFIG
		/// </summary>
		public void RefreshConfiguration()
		{
			Configuration = PtaConfiguration.Create(Execute(CmdCode.GET_CONFIG, new byte[] { (byte)ParamList.SECT_CONFIG }, (byte)(PtaConfiguration.DATA_LENGTH + 1)), 1);
		}

		/// <summary>
		/// Receives a response from the HWTEST CALIB_CURRENT procedure.
		/// </summary>
		public void CalibrateSensors(out ushort a, out ushort b)
		{
			byte[] data = HardwareTest(TestCode.CALIB_CURRENT, 4);
			a = BitConverter.ToUInt16(data, 0);
			b = BitConverter.ToUInt16(data, 2);
		}

		/// <summary>
		/// Receives a response from the HWTEST TEST_RAWCURRENT procedure.
		/// </summary>
		public void GetRawCurrent(out short a, out short b)
		{
			byte[] data = HardwareTest(TestCode.TEST_RAWCURRENT, 4);
			a = BitConverter.ToInt16(data, 0);
			b = BitConverter.ToInt16(data, 2);
		}

		/// <summary>
		/// PARAM_SET
		/// </summary>
		public void SetParameter(ParamList code, DataType type, byte[] value)
		{
			byte[] request = Bytes.Combine(BitConverter.GetBytes((ushort)code), new byte[] { (byte)type }, value);
			byte[] response = Execute(CmdCode.PARAM_SET, request, 4);

			// The reply byte 2 is compared with the low byte of the parameter code.
			if (response[2] != (byte)code)
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, code, (ParamList)response[2]));
		}

		/// <summary>PARAM_SET</summary>
		public void SetParameter(ParamList code, float value)
		{
			// The float is sent in its IEEE single bytes but tagged as FIXED32.
			this.SetParameter(code, DataType.FIXED32, BitConverter.GetBytes(value));
		}

		/// <summary>PARAM_SET</summary>
		public void SetParameter(ParamList code, uint value)
		{
			this.SetParameter(code, DataType.UINT32, BitConverter.GetBytes(value));
		}
		#endregion
	}
}
