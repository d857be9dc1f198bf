/*
 * Handles request and response exchanges with one module at a fixed bus address over a shared
 * ProtocolSocket. Each request is a RequestMessage that carries the stored address. SendCommand
 * sends without waiting for a reply, while QueryCommand and PingCommand wait for a response.
 * ExecuteCommand adds checks for error notifications and reply length on top of QueryCommand, and
 * the test, user, state and parameter helpers build on it. Failures are thrown as ErrorInfo with
 * localized messages that name the address and command.
 */
using System;
using System.Text;
using System.Threading;

using Selvinex.Common;


namespace Selvinex.SMP
{
  class ModuleConnection
  {
    internal DebugLogger logger;


    public ModuleConnection(ProtocolSocket socket, byte address)
    {
      logger = new DebugLogger(this);
      this.Socket = socket;
      this.Address = address;
    }


    public ProtocolSocket Socket { get; private set; }
    public byte Address { get; private set; }


    public void SendCommand(SmpCmdCode command, byte[] data)
    {
      Socket.Send(new RequestMessage(Address, command, data));
    }


    public void SendCommand(SmpCmdCode command)
    {
      SendCommand(command, new byte[0]);
    }


    /// <summary>
    /// A missing reply (Query returning false) becomes a NoResponse ErrorInfo, so callers get
    /// either a response or an exception. Error notifications are still returned as ordinary
    /// responses.
    /// </summary>
    public ResponseMessage QueryCommand(SmpCmdCode command, byte[] data)
    {
      ResponseMessage response;
      if (!Socket.Query(new RequestMessage(Address, command, data), out response))
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.NoResponse, Address, command));
      return response;
    }


    public ResponseMessage QueryCommand(SmpCmdCode command)
    {
      return QueryCommand(command, new byte[0]);
    }


    /// <summary>
    /// Repeats the query until one succeeds or duration milliseconds have passed since the call,
    /// measured with DateTime.Now. Because this is a do-while loop, at least one attempt is made
    /// even when duration is zero or negative.
    /// </summary>
    public ResponseMessage PingCommand(int duration, SmpCmdCode command, byte[] data)
    {
      DateTime t0 = DateTime.Now;
      DateTime tt = t0.AddMilliseconds(duration);
      do
      {
        ResponseMessage response;
        if (Socket.Query(new RequestMessage(Address, command, data), out response))
          return response;
      }
      while (tt > DateTime.Now);
      throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.NoResponse, Address, command));
    }


    public ResponseMessage PingCommand(int duration, SmpCmdCode command)
    {
      return PingCommand(duration, command, new byte[0]);
    }


    /// <summary>
    /// Returns the response payload, and throws ErrorResponse when the module answers with an error
    /// notification. Two cases return the error notification's data instead: CMD_FAST_STOP, and
    /// CMD_HWTEST whose payload is exactly two bytes reading 0xFFFF as a ushort.
    /// </summary>
    public byte[] ExecuteCommand(SmpCmdCode command, byte[] data)
    {
      var response = QueryCommand(command, data);
      if (response is ErrorNotification)
      {
        if (command != SmpCmdCode.CMD_FAST_STOP)
        {
          if (command != SmpCmdCode.CMD_HWTEST || data.Length != 2 || BitConverter.ToUInt16(data, 0) != 0xFFFF)
          {
            throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ErrorResponse, Address, command, (response as ErrorNotification).Error));
          }
        }
      }
        
      return response.Data;
    }


    public byte[] ExecuteCommand(SmpCmdCode command)
    {
      return ExecuteCommand(command, new byte[0]);
    }


    /// <summary>
    /// Adds an exact length check on top of ExecuteCommand. check is the expected byte count, so a
    /// 5-byte response with check 4 throws WrongLength.
    /// </summary>
    public byte[] ExecuteCommand(SmpCmdCode command, byte[] data, byte check)
    {
      var response = ExecuteCommand(command, data);
      if (response.Length != check)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WrongLength, Address, command, response.Length));
      return response;
    }


    public byte[] ExecuteCommand(SmpCmdCode command, byte check)
    {
      return ExecuteCommand(command, new byte[0], check);
    }


    /// <summary>
    /// Puts the two-byte test code before data and expects check+2 bytes back, with the code echoed
    /// in the second-to-last byte. For check 4 the response must be 6 bytes and byte 4 must equal
    /// the code.
    /// </summary>
    public byte[] ExecuteTest(SmpTestCode code, byte[] data, byte check)
    {
      var response = ExecuteCommand(SmpCmdCode.CMD_HWTEST, Bytes.Combine(BitConverter.GetBytes((ushort)code), data), (byte)(check + 2));
      if (response[response.Length - 2] != (int)code)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WrongCode, Address, SmpCmdCode.CMD_HWTEST, (SmpTestCode)response[response.Length - 2]));
      return Bytes.Extract(response, check);
    }


    public byte[] ExecuteTest(SmpTestCode code, byte check)
    {
      return ExecuteTest(code, new byte[0], check);
    }


    /// <summary>
    /// TEST_END is sent without checking the result, while every other code goes through
    /// ExecuteTest expecting two result bytes.
    /// </summary>
    public void ExecuteTest(SmpTestCode code)
    {
      switch (code)
      {
        case SmpTestCode.TEST_END:
          {
            ExecuteCommand(SmpCmdCode.CMD_HWTEST, BitConverter.GetBytes((ushort)code));
            break;
          }
        default:
          {
            ExecuteTest(code, 2);
            break;
          }
      }
    }


    /// <summary>
    /// The reply must be exactly three bytes, and its third byte must equal the requested user
    /// type, or WrongUser is thrown.
    /// </summary>
    public void ChangeUser(SmpUserType user, byte[] password)
    {
      if (ExecuteCommand(SmpCmdCode.CHANGE_USER, password, (byte)3)[2] != (int)user)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WrongUser, Address, Localizer.GetString(user)));
    }


    public void ChangeUser(SmpUserType user, string password)
    {
      ChangeUser(user, Encoding.ASCII.GetBytes(password));
    }


    /// <summary>
    /// Queries directly rather than through ExecuteCommand, so that INFO_WRONG_PARAMETER can be
    /// reported as WrongPassword. Any other error notification becomes ErrorResponse.
    /// </summary>
    public byte[] SetFlashMode(byte[] password)
    {
      var command = SmpCmdCode.CMD_FLASH_MODE;
      var response = QueryCommand(command, password);
      if (response is ErrorNotification)
      {
        if ((response as ErrorNotification).Error == SmpErrorCode.INFO_WRONG_PARAMETER)
          throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WrongPassword, Address));
        else
          throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ErrorResponse, Address, command, (response as ErrorNotification).Error));
      }
      return response.Data;
    }


    public byte[] SetFlashMode(string password)
    {
      return SetFlashMode(Encoding.ASCII.GetBytes(password));
    }


    /// <summary>
    /// Sends a five-byte zeroed payload and needs a two-byte reply, where byte 0 holds the state
    /// flags and byte 1 the error code.
    /// </summary>
    public void GetState(out SmpStateFlags state, out SmpErrorCode error)
    {
      var response = ExecuteCommand(SmpCmdCode.GET_STATE, new byte[5], 2);
      state = (SmpStateFlags)response[0];
      error = (SmpErrorCode)response[1];
    }


    /// <summary>
    /// Reads one parameter by its two-byte code after a 20 ms pause. The reply must be a
    /// ParameterData carrying the same code that was asked for, and each kind of mismatch throws
    /// its own error.
    /// </summary>
    public ParameterData GetParameterData(SmpAdiParamCode code)
    {
      Thread.Sleep(20);
      var response = QueryCommand(SmpCmdCode.GET_CONFIG_EXT, BitConverter.GetBytes((ushort)code));
      if (response is ErrorNotification)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ReadWithError, Address, code, (response as ErrorNotification).Error));
      if (!(response is ParameterData))
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ReadNotProtocolCompliant, Address, code));
      if ((response as ParameterData).Code != code)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ResponseWithAnother, Address, code, (response as ParameterData).Code));
      return response as ParameterData;
    }


    /// <summary>
    /// Data is assigned only when the returned type matches the parameter's contextual type, so on
    /// a mismatch it stays unchanged.
    /// </summary>
    public void ReadParameter(ModuleParameter parameter)
    {
      var value = GetParameterData(parameter.Descriptor.Code);
      if (value.Type != parameter.ContextualDataType)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WrongDataType, Address, parameter.Descriptor.Code, value.Type));
      parameter.Data = value.Value;
    }


    /// <summary>
    /// The payload is two code bytes and one type byte, followed by the value. Types without a
    /// constant size get a length byte before the value, so a 5-byte variable value gives 2+1+1+5 =
    /// 9 bytes.
    /// </summary>
    public void WriteParameter(ModuleParameter parameter)
    {
      var command = Bytes.Combine(
        BitConverter.GetBytes((ushort)parameter.Descriptor.Code),
        new byte[] { (byte)parameter.ContextualDataType }
      );
      int size;
      if (ParameterData.HasConstantValueSize(parameter.ContextualDataType, out size))
      {
        command = Bytes.Combine(command, parameter.Data);
      }
      else
      {
        command = Bytes.Combine(
          command,
          new byte[] { (byte)parameter.Data.Length },
          parameter.Data
        );
      }
      Thread.Sleep(100);
      var response = QueryCommand(SmpCmdCode.SET_CONFIG_EXT, command);
      if (response is ErrorNotification)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WriteWithError, Address, parameter.Descriptor.Code, (response as ErrorNotification).Error));
      // A valid reply is exactly four bytes, and its last two bytes echo the written parameter
      // code.
      if (response.Data.Length != 4)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.WriteNotProtocolCompliant, Address, parameter.Descriptor.Code));
      var code = (SmpAdiParamCode)BitConverter.ToUInt16(response.Data, 2);
      if (code != parameter.Descriptor.Code)
        throw new ErrorInfo(Localizer.GetString(ModuleConnectionErrorCode.ResponseWithAnother, Address, parameter.Descriptor.Code, code));
    }
  }
}
