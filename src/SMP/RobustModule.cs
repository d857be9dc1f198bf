/*
 * Reads and writes a module's configuration parameters over a ProtocolSocket, rebuilds the module
 * summary from parameter reads, and runs a sensor calibration and a raw-current test. Every read
 * goes through GetParameter, which sends GET_CONFIG_EXT, checks the reply step by step, and fills
 * a parameter taken from the local RobustConfiguration. Writes encode code, type and data into
 * SET_CONFIG_EXT and check the echoed code. The decimal and Enum overloads build on these two, and
 * every protocol failure is raised as an ErrorInfo with a localized message.
 */
using System;
using Selvinex.Common;
using Selvinex.SMP.Parametrization;
using ModuleSummary = Selvinex.SMP.Legacy.ProtocolModuleSummary;
using ErrorCode = Selvinex.SMP.ProtocolModuleErrorCode;
using ParameterValidity = Selvinex.SMP.Parametrization.ConfigurationParameter.DataValidity;

namespace Selvinex.SMP
{
	internal class RobustModule : Legacy.ProtocolModule
	{
		/// <summary>
		/// Source of the parameter object for each code; reads and writes take one per call from
		/// CloneParameter and set its Data.
		/// </summary>
		private RobustConfiguration configuration = new RobustConfiguration();

		public RobustModule(byte address, ProtocolSocket socket, ModuleSummary summary)
			: base(address, socket, summary)
		{
		}

		public override string ToString()
		{
			return Strings.WordSequence(Summary.TypeName, Address, Socket.Port.Channel);
		}

		public override ModuleSummary RefreshSummary()
		{
			// Fields are set on this local and assigned back to Summary at the end; any failed
			// query throws out of the method before that assignment.
			var summary = Summary;
			ConfigurationParameter parameter;
			GetParameter(SmpAdiParamCode.ModuleType, out parameter);
			// Only a parameter reported Ok replaces a summary field; otherwise the field keeps its
			// earlier value.
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.TypeName = parameter.Text;
			}
			GetParameter(SmpAdiParamCode.OrderNumber, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				// The explicit decimal-to-uint cast truncates any fraction and throws
				// OverflowException when the number is out of range.
				summary.OrderNumber = (uint)((parameter as INumericValue).Number);
			}
			GetParameter(SmpAdiParamCode.ProtocolVersion, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.ProtocolVersion = (ushort)((parameter as INumericValue).Number);
			}
			GetParameter(SmpAdiParamCode.HwVersionMain, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.HardwareVersion = (ushort)((parameter as INumericValue).Number);
			}
			GetParameter(SmpAdiParamCode.SwVersionMain, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.FirmwareVersion = (ushort)((parameter as INumericValue).Number);
			}
			// The time text is appended only when the date is valid, so a valid time alone never
			// sets FirmwareTimestamp.
			GetParameter(SmpAdiParamCode.DateSWMain, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.FirmwareTimestamp = parameter.Text;
				GetParameter(SmpAdiParamCode.TimeSWMain, out parameter);
				if (ParameterValidity.Ok == parameter.Validity)
				{
					summary.FirmwareTimestamp = Strings.WordSequence(summary.FirmwareTimestamp, parameter.Text);
				}
			}
			GetParameter(SmpAdiParamCode.SwType, out parameter);
			if (ParameterValidity.Ok == parameter.Validity)
			{
				summary.FirmwareIdentifier = parameter.Text;
			}
			return Summary = summary;
		}

		/// <summary>
		/// Checks run in a fixed order (no reply, error notification, wrong message kind, wrong
		/// code, wrong type), and Data is set only after all of them pass.
		/// </summary>
		public void GetParameter(SmpAdiParamCode code, out ConfigurationParameter parameter)
		{
			ResponseMessage response;
			// The payload is the two-byte code in the machine's byte order, as produced by
			// BitConverter.
			if (!Socket.Query(new RequestMessage(Address, SmpCmdCode.GET_CONFIG_EXT,
				BitConverter.GetBytes((ushort)code)), out response))
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, Address, code));
			}
			if (response is ErrorNotification)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, code,
					(response as ErrorNotification).Error));
			}
			if (!(response is ParameterData))
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NotProtocolCompliant, Address, code));
			}
			// A reply for another code is reported as an error response, and the message carries
			// the code that was received.
			if ((response as ParameterData).Code != code)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, code,
					(response as ParameterData).Code));
			}
			parameter = configuration.CloneParameter(code);
			if ((response as ParameterData).Type != parameter.Type)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NotProtocolCompliant, Address, code));
			}
			parameter.Data = (response as ParameterData).Value;
		}

		/// <summary>
		/// Works only for parameters that implement INumericValue and throws NotSupportedException
		/// for any other kind.
		/// </summary>
		public void GetParameter(SmpAdiParamCode code, out decimal value)
		{
			ConfigurationParameter parameter;
			GetParameter(code, out parameter);
			if (parameter is INumericValue)
			{
				value = (parameter as INumericValue).Number;
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// The payload is code (2 bytes), type (1 byte), then data, with a one-byte length before
		/// the data when the type has no constant size; for example, 5 data bytes of such a type
		/// give 2+1+1+5 = 9 bytes.
		/// </summary>
		public void SetParameter(ConfigurationParameter parameter)
		{
			var param = new byte[][]
			{
				BitConverter.GetBytes((ushort)parameter.Code),
				new byte[] { (byte)parameter.Type },
			}.Combine();
			int size;
			if (ParameterData.HasConstantValueSize(parameter.Type, out size))
			{
				param = new byte[][] { param, parameter.Data }.Combine();
			}
			else
			{
				param = new byte[][]
				{
					param,
					new byte[] { (byte)parameter.Data.Length },
					parameter.Data,
				}.Combine();
			}
			ResponseMessage response;
			if (!Socket.Query(new RequestMessage(Address, SmpCmdCode.SET_CONFIG_EXT, param), out response))
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, Address, parameter.Code));
			}
			if (response is ErrorNotification)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, parameter.Code,
					(response as ErrorNotification).Error));
			}
			// An acknowledgment must be exactly 4 bytes. Only bytes 2 and 3 are read, as the
			// echoed parameter code.
			if (4 != response.Data.Length)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.WrongLength, Address, parameter.Code, response.Data.Length));
			}
			var code = (SmpAdiParamCode)BitConverter.ToUInt16(response.Data, 2);
			if (code != parameter.Code)
			{
				throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, parameter.Code, code));
			}
		}

		public void SetParameter(SmpAdiParamCode code, decimal value)
		{
			var parameter = configuration.CloneParameter(code);
			if (parameter is INumericValue)
			{
				(parameter as INumericValue).Number = value;
				SetParameter(parameter);
			}
			else
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Convert.ToDecimal turns the enum into its underlying number, which then takes the
		/// numeric write path.
		/// </summary>
		public void SetParameter(SmpAdiParamCode code, Enum value)
		{
			SetParameter(code, Convert.ToDecimal(value));
		}

		/// <summary>
		/// Sends the command through Execute and then polls Socket.Receive for 10 seconds of
		/// wall-clock time. Replies for other commands are skipped, and an error notification ends
		/// the wait at once. The first CMD_CALIB_CUR reply must hold 6 bytes, read as three
		/// unsigned 16-bit values at offsets 0, 2 and 4.
		/// </summary>
		public void CalibrateSensors(out ushort a, out ushort b, out ushort c)
		{
			var command = SmpCmdCode.CMD_CALIB_CUR;
			Execute(command, (byte)0x02);
			var start = DateTime.Now;
			var deadline = start.AddSeconds(10.0);
			while (deadline > DateTime.Now)
			{
				ResponseMessage response;
				if (Socket.Receive(out response))
				{
					if (response is ErrorNotification)
					{
						throw new ErrorInfo(Localizer.GetString(ErrorCode.ErrorResponse, Address, command,
							(response as ErrorNotification).Error));
					}
					if (response.Command == SmpCmdCode.CMD_CALIB_CUR)
					{
						if (6 == response.Data.Length)
						{
							a = BitConverter.ToUInt16(response.Data, 0);
							b = BitConverter.ToUInt16(response.Data, 2);
							c = BitConverter.ToUInt16(response.Data, 4);
							return;
						}
						else
						{
							throw new ErrorInfo(Localizer.GetString(ErrorCode.NotProtocolCompliant, Address, command));
						}
					}
				}
			}
			throw new ErrorInfo(Localizer.GetString(ErrorCode.NoResponse, Address, command));
		}

		/// <summary>
		/// Reads three signed 16-bit values at offsets 0, 2 and 4 of the 6-byte test reply.
		/// </summary>
		public void GetRawCurrent(out short a, out short b, out short c)
		{
			var response = HardwareTest(SmpTestCode.TEST_RAWCURRENT_PTA62, 6);
			a = BitConverter.ToInt16(response, 0);
			b = BitConverter.ToInt16(response, 2);
			c = BitConverter.ToInt16(response, 4);
		}
	}//class RobustModule
}//namespace Selvinex.SMP
