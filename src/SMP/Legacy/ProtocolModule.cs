/*
 * Wraps one board on the legacy SMP protocol, reached at a bus address through a shared
 * ProtocolSocket, and offers the commands common to all boards. Initialize probes an address with
 * a fixed sequence of queries and builds the matching subclass from the reply to GET_CONFIG. Every
 * command then goes through Execute, which pairs a request with its reply and turns an error
 * notification, a missing reply or a wrong reply length into an ErrorInfo. Await and Ping only
 * poll the socket for any message from this address, and Send writes a request without reading a
 * reply.
 */
using System;
using System.Text;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    // This module implements the commands available in all boards
    internal abstract partial class ProtocolModule
    {
        /// <summary>
        /// Set once by the constructor; every request built here is sent to this address.
        /// </summary>
        public byte Address { get; private set; }
        public ProtocolSocket Socket { get; private set; }
        /// <summary>
        /// Protected setter so that subclasses can store a fresh summary when they override
        /// RefreshSummary.
        /// </summary>
        public ProtocolModuleSummary Summary { get; protected set; }

        protected ProtocolModule(byte address, ProtocolSocket socket, ProtocolModuleSummary summary)
        {
            Address = address;
            Socket = socket;
            Summary = summary;
        }

        public abstract ProtocolModuleSummary RefreshSummary();

        /// <summary>
        /// Sends GET_STATE, CMD_FAST_STOP and GET_CONFIG in that order; for the first two only the
        /// fact that a reply arrived is checked. If any query gets no reply, control drops to the
        /// final throw, which names the last request sent.
        /// </summary>
        public static ProtocolModule Initialize(byte address, ProtocolSocket socket)
        {
            RequestMessage request = new RequestMessage(address, SmpCmdCode.GET_STATE);
            ResponseMessage response;
            if (socket.Query(request, out response))
            {
                request = new RequestMessage(address, SmpCmdCode.CMD_FAST_STOP);
                if (socket.Query(request, out response))
                {
                    request = new RequestMessage(address, SmpCmdCode.GET_CONFIG);
                    if (socket.Query(request, out response))
                    {
                        // A board that rejects GET_CONFIG as an unknown command or a wrong
                        // parameter is built as a RobustModule with an empty summary, and its own
                        // RefreshSummary fills the summary in. Any other error reply falls through
                        // to the WrongIdentification error below.
                        if (response is ErrorNotification)
                        {
                            if ((response as ErrorNotification).Error == SmpErrorCode.INFO_UNKNOWN_COMMAND
                             || (response as ErrorNotification).Error == SmpErrorCode.INFO_WRONG_PARAMETER)
                            {
                                RobustModule stdModule = new RobustModule(address, socket, new ProtocolModuleSummary());
                                stdModule.RefreshSummary();
                                return stdModule;
                            }
                        }

                        if (response is ModuleInfo)
                        {
                            ProtocolModuleSummary summary = new ProtocolModuleSummary(response as ModuleInfo);
                            // Only a board identified as Pta is supported; any other board type
                            // ends in NotSupported.
                            if (Flash.InfoView.ParseBoardType(summary.FirmwareIdentifier) == Flash.InfoViewBoardType.Pta)
                            {
                                request = new RequestMessage(address, SmpCmdCode.GET_PARAM, new byte[] { 254 });
                                if (socket.Query(request, out response))
                                {
                                    if (response is ErrorNotification)
                                    { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, request.Address, request.Command, (response as ErrorNotification).Error)); }
                                    else
                                    {
                                        // The parameter 254 reply must be exactly one byte longer
                                        // than PtaConfiguration.DATA_LENGTH. Create is given the
                                        // data together with 1.
                                        if (response.Data.Length == PtaConfiguration.DATA_LENGTH + 1)
                                        { return new PtaModule(address, socket, summary, PtaConfiguration.Create(response.Data, 1)); }
                                        else
                                        { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.WrongLength, request.Address, request.Command, response.Data.Length)); }
                                    }
                                }
                                else
                                { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoResponse, request.Address, request.Command)); }
                            }
                            else
                            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NotSupported, address, summary.FirmwareIdentifier)); }
                        }
                        else
                        { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.WrongIdentification, request.Address)); }
                    }
                }
            }

            throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoResponse, request.Address, request.Command));
        }

        /// <summary>
        /// Does not read any reply, so the result of the command is not checked.
        /// </summary>
        public void Send(SmpCmdCode command, byte[] request)
        {
            Socket.Send(new RequestMessage(Address, command, request));
        }

        public void Send(SmpCmdCode command)
        {
            Socket.Send(new RequestMessage(Address, command));
        }

        /// <summary>
        /// Any reply counts as success except an error notification. An error reply to
        /// CMD_FAST_STOP is not thrown, and its data is returned like a normal reply.
        /// </summary>
        public byte[] Execute(SmpCmdCode command, byte[] request)
        {
            ResponseMessage response;
            if (Socket.Query(new RequestMessage(Address, command, request), out response))
            {
                 if (response is ErrorNotification && command != SmpCmdCode.CMD_FAST_STOP
                        // Ignore undefined parameter request which ignores request and returns uint16(65535):
                        && !(command == SmpCmdCode.CMD_HWTEST && request.Length == 2 && BitConverter.ToUInt16(request, 0) == ushort.MaxValue))
                    { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, Address, command, (response as ErrorNotification).Error)); }
                else
                {
                    return response.Data;
                }
            }
            else
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoResponse, Address, command)); }
        }

        public byte[] Execute(SmpCmdCode command)
        {
            return Execute(command, new byte[0]);
        }

        /// <summary>
        /// Adds an exact length check to the reply data. For example, GetState asks for 2 bytes, so
        /// a 3-byte reply throws WrongLength and reports 3.
        /// </summary>
        public byte[] Execute(SmpCmdCode command, byte[] request, byte response)
        {
            byte[] data = Execute(command, request);
            if (data.Length == response)
            { return data; }
            else
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.WrongLength, Address, command, data.Length)); }
        }

        public byte[] Execute(SmpCmdCode command, byte response)
        {
            return Execute(command, new byte[0], response);
        }

        /// <summary>
        /// Polls until a message from this address arrives or duration milliseconds pass. Messages
        /// from other addresses are taken off the socket and dropped. The do-while makes at least
        /// one receive attempt even when duration is 0.
        /// </summary>
        public void Await(int duration)
        {
            DateTime start = DateTime.Now, end = start.AddMilliseconds(duration);
            do
            {
                ResponseMessage response;
                if (Socket.Receive(out response))
                {
                    if (response.Address == Address)
                    { return; }
                    else
                    { System.Threading.Thread.Sleep(0); }
                }
                else
                { System.Threading.Thread.Sleep(1); }
            }
            while (end > DateTime.Now);
            throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoMessage, Address));
        }

        /// <summary>
        /// Sends UNKNOWN_COMMAND_00 again every 200 ms until any message from this address arrives.
        /// A duration of 1000 allows about five attempts. An error reply also counts as an answer.
        /// </summary>
        public void Ping(int duration)
        {
            DateTime start = DateTime.Now, end = start.AddMilliseconds(duration);
            DateTime queryStart, queryEnd;
            ResponseMessage response;
            do
            {
                Socket.Send(new RequestMessage(Address, SmpCmdCode.UNKNOWN_COMMAND_00));
                queryStart = DateTime.Now;
                queryEnd = queryStart.AddMilliseconds(200);
                // Each attempt stops at its own 200 ms window or at the overall deadline,
                // whichever comes first.
                while (end > DateTime.Now && queryEnd > DateTime.Now)
                {
                    if (Socket.Receive(out response))
                    {
                        if (response.Address == Address)
                        { return; }
                        else
                        { System.Threading.Thread.Sleep(0); }
                    }
                    else
                    { System.Threading.Thread.Sleep(1); }
                }
            }
            while (end > DateTime.Now);
            throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoMessage, Address));
        }

        public void GetState(out SmpStateFlags state, out SmpErrorCode error)
        {
            // Sends five zero bytes and requires a 2-byte reply: state flags in byte 0 and the
            // error code in byte 1.
            byte[] data = Execute(SmpCmdCode.GET_STATE, new byte[5], 2);
            state = (SmpStateFlags)data[0];
            error = (SmpErrorCode)data[1];
        }

        public void ChangeUser(byte[] password, out SmpUserType user)
        {
            // The reply must be 3 bytes, and the user type granted is read from the third.
            byte[] data = Execute(SmpCmdCode.CHANGE_USER, password, 3);
            { user = (SmpUserType)data[2]; }
        }

        public void ChangeUser(string password, out SmpUserType user)
        {
            // Encoding.ASCII replaces characters outside ASCII with '?', so such passwords are not
            // sent as typed.
            ChangeUser(Encoding.ASCII.GetBytes(password), out user);
        }

        public SmpUserType ChangeUser(byte[] password)
        {
            SmpUserType user; ChangeUser(password, out user); return user;
        }

        public SmpUserType ChangeUser(string password)
        {
            return ChangeUser(Encoding.ASCII.GetBytes(password));
        }

        public byte[] HardwareTest(SmpTestCode code, byte[] parameters, byte response)
        {
            // The request is the test code as a ushort from BitConverter followed by the
            // parameters. The reply must hold response payload bytes plus 2 more, and its
            // next-to-last byte must equal the test code. For example, response 4 requires a
            // 6-byte reply whose byte 4 is the code.
            byte[] data = Execute(SmpCmdCode.CMD_HWTEST, Bytes.Combine(BitConverter.GetBytes((ushort)code), parameters), (byte)(response + 2));
            if (data[data.Length - 2] == (int)code)
            { return Bytes.Extract(data, response); }
            else
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, Address, code, (SmpTestCode)data[data.Length - 2])); }
        }

        public byte[] HardwareTest(SmpTestCode code, byte response)
        {
            return HardwareTest(code, new byte[0], response);
        }
        public void HardwareTest(SmpTestCode code)
        {
            // TEST_END is sent through Execute with no length or echo check; every other code
            // expects a 2-byte payload.
            if (code == SmpTestCode.TEST_END)
            {
                byte[] request = BitConverter.GetBytes((ushort)SmpTestCode.TEST_END);
                Execute(SmpCmdCode.CMD_HWTEST, request);
            }
            else
            { HardwareTest(code, 2); }
        }
    }
}
