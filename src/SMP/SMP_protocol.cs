/*
 * Defines the request and response messages of the SMP protocol on top of ProtocolMessage. A
 * request reports how long its command may take and decides whether a received response answers
 * it. Responses are built by Interpret, which tries the specialised response types in a fixed
 * order and falls back to a plain ResponseMessage.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP
{
    internal class RequestMessage : ProtocolMessage
    {
        public RequestMessage(byte address, SmpCmdCode command, byte[] data)
            : base(address, command, data, 0, data.Length)
        {
        }
        public RequestMessage(byte address, SmpCmdCode command)
            : this(address, command, new byte[0])
        {
        }

        /// <summary>
        /// Expected processing time in milliseconds, chosen by command and, for CMD_HWTEST, by the
        /// test code in the first two data bytes (read in the platform's byte order by
        /// BitConverter); unlisted commands, unlisted test codes and hardware tests with fewer than
        /// two data bytes give 0, e.g. CMD_HWTEST carrying CALIB_CURRENT gives 12000.
        /// </summary>
        public int Processing
        {
            get
            {
                if (Command == SmpCmdCode.SET_CONFIG)
                    return 500;
                if (Command == SmpCmdCode.GET_TEMPERATURE)
                    return 200;
                if (Command == SmpCmdCode.CMD_DEFAULT)
                    return 450;
                if (Command == SmpCmdCode.CMD_FLASH_MODE)
                    return 4000;
                if (Command == SmpCmdCode.CMD_HWTEST && Data.Length >= 2)
                    switch ((SmpTestCode)BitConverter.ToUInt16(Data, 0))
                    {
                        case SmpTestCode.TEST_ERASE_EEPROM: return 5000;
                        case SmpTestCode.TEST_TEMPERATURE : return 350;
                        case SmpTestCode.CALIB_CURRENT      : return 12000;
                        case SmpTestCode.COMMUTATION_TABLE  : return 3000;
                        case SmpTestCode.FERRULE_RESISTOR   : return 8000;
                        case SmpTestCode.INDUCTANCE         : return 4000;
                    }
                return 0;
            }
        }


        /// <summary>
        /// The address must always match; then the response counts if its command equals the
        /// request's, or if the request is CMD_FAST_STOP or a two-byte CMD_HWTEST with value 0xffff
        /// and the response is a CMD_ERROR ErrorNotification, since &amp;&amp; binds tighter than
        /// || here.
        /// </summary>
        public bool CanTrigger(ResponseMessage response)
        {
            if ( Address == response.Address &&
                ((Command == SmpCmdCode.CMD_FAST_STOP || Command == SmpCmdCode.CMD_HWTEST && Data.Length == 2 &&
                      BitConverter.ToUInt16(Data, 0) == 0xffff)
                 && response.Command == SmpCmdCode.CMD_ERROR && response as ErrorNotification != null || Command == response.Command))
                return true;

            return false;
        }
    }

    internal class ResponseMessage : ProtocolMessage
    {
        public ResponseMessage(byte address, SmpCmdCode command, byte[] data, int offset, int length)
            : base(address, command, data, offset, length)
        {
        }

        /// <summary>
        /// The first TryCreate that succeeds wins, so ErrorNotification takes precedence over
        /// ModuleInfo, and ModuleInfo over ParameterData, for data more than one could parse.
        /// </summary>
        public static ResponseMessage Interpret(byte address, SmpCmdCode command, byte[] data, int offset, int length)
        {
            ResponseMessage message;

            if (!ErrorNotification.TryCreate(address, command, data, offset, length, out message))
                if (!ModuleInfo.TryCreate(address, command, data, offset, length, out message))
                    if (!ParameterData.TryCreate(address, command, data, offset, length, out message))
                        message = new ResponseMessage(address, command, data, offset, length);

            return message;
        }
        /// <summary>
        /// Interprets the whole array as payload.
        /// </summary>
        public static ResponseMessage Interpret(byte address, SmpCmdCode command, byte[] data)
        {
            return Interpret(address, command, data, 0, data.Length);
        }
    }
}
