/*
 * Drives a Pta board: it keeps the configuration read from the board and sends that board's state,
 * configuration, calibration and parameter commands through the base Execute and HardwareTest. The
 * stored Configuration is replaced only after the board confirms a write or answers a read, and
 * GetState reads its measurements in the units that the configuration selects.
 */
using System;
using Selvinex.Common;
using Selvinex.SMP;

namespace Selvinex.SMP.Legacy
{
    internal class PtaModule : ProtocolModule
    {
        /// <summary>
        /// Changes only after the board confirms a write in SetConfiguration, or on a read in
        /// RefreshConfiguration.
        /// </summary>
        public PtaConfiguration Configuration;

        public PtaModule(byte address, ProtocolSocket socket, ProtocolModuleSummary summary, PtaConfiguration configuration) :
            base(address, socket, summary)
        {
            Configuration = configuration;
        }

        public override string ToString()
        {
            return Strings.WordSequence(Summary.TypeName, Configuration.Device.Controller.DeviceSerNo, Address, Socket.Port.Channel);
        }

        /// <summary>
        /// Stores and returns a new summary when the reply is ModuleInfo. An error reply, no reply,
        /// or a reply of any other type throws, and in each of those cases the old Summary is kept.
        /// </summary>
        public override ProtocolModuleSummary RefreshSummary()
        {
            RequestMessage request = new RequestMessage(Address, SmpCmdCode.GET_CONFIG);
            ResponseMessage response;
            if (Socket.Query(request, out response))
            {
                if (response is ErrorNotification)
                { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, Address, request.Command, (response as ErrorNotification).Error)); }
                else if (response is ModuleInfo)
                { return Summary = new ProtocolModuleSummary(response as ModuleInfo); }
            }
            else
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NoResponse, Address, request.Command)); }
            
            throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.NotProtocolCompliant, Address, request.Command));
        }

        public void GetState(out float position, out float velocity, out float current, out SmpStateFlags state, out SmpErrorCode error)
        {
            // The request ends with 0x07 and the reply must be 14 bytes: three 4-byte values at
            // offsets 0, 4 and 8, the state at 12 and the error at 13.
            byte[] data = Execute(SmpCmdCode.GET_STATE, new byte[] { 0, 0, 0, 0, 0x07 }, 14);
            // IntegerUnits chooses whether the three values are read as Int32, then widened to
            // float, or as Single.
            position = this.Configuration.IntegerUnits ? BitConverter.ToInt32(data, 0) : BitConverter.ToSingle(data, 0);
            velocity = this.Configuration.IntegerUnits ? BitConverter.ToInt32(data, 4) : BitConverter.ToSingle(data, 4);
            current = this.Configuration.IntegerUnits ? BitConverter.ToInt32(data, 8) : BitConverter.ToSingle(data, 8);
            state = (SmpStateFlags)data[12];
            error = (SmpErrorCode)data[13];
        }

        public void SetConfiguration(PtaConfiguration configuration)
        {
            // The checksums are adjusted for the board's firmware version before the configuration
            // is turned into bytes.
            configuration.AdjustChecksums(this.Summary.FirmwareVersion);
            // The request is the SECT_CONFIG byte followed by the configuration. The reply must be
            // 3 bytes and must end with the same section byte before the new configuration is
            // kept.
            byte[] data = Execute(SmpCmdCode.SET_PARAM, Bytes.Combine(new byte[] { (byte)SmpParamList.SECT_CONFIG }, configuration.ToBytes()), 3);
            if (data[data.Length - 1] == (byte)SmpParamList.SECT_CONFIG)
            { this.Configuration = configuration; }
            else
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, this.Address, SmpParamList.SECT_CONFIG, (SmpParamList)data[data.Length - 1])); }
        }

        public void RefreshConfiguration()
        {
            // Uses the same length rule as Initialize: DATA_LENGTH plus 1 reply bytes, and Create
            // is given the data together with 1.
            this.Configuration = PtaConfiguration.Create(Execute(SmpCmdCode.GET_PARAM, new byte[] { (byte)SmpParamList.SECT_CONFIG }, (byte)(PtaConfiguration.DATA_LENGTH + 1)), 1);
        }

        public void CalibrateSensors(out ushort a, out ushort b)
        {
            // The 4-byte payload holds two unsigned 16-bit values.
            byte[] response = HardwareTest(SmpTestCode.CALIB_CURRENT, 4);
            a = BitConverter.ToUInt16(response, 0);
            b = BitConverter.ToUInt16(response, 2);
        }

        public void GetRawCurrent(out short a, out short b)
        {
            // Reads the same 4-byte layout as CalibrateSensors, but as signed values.
            byte[] response = HardwareTest(SmpTestCode.TEST_RAWCURRENT, 4);
            a = BitConverter.ToInt16(response, 0);
            b = BitConverter.ToInt16(response, 2);
        }

        public void SetParameter(SmpParamList code, SmpDataType type, byte[] value)
        {
            // The request is the parameter code as a ushort, one type byte, then the value. The
            // 4-byte reply passes when byte 2 matches the low byte of the code.
            byte[] response = Execute(SmpCmdCode.SET_PARAM, Bytes.Combine(BitConverter.GetBytes((ushort)code), new byte[] { (byte)type }, value), 4);
            if (response[2] != (byte)code)
            { throw new ErrorInfo(Localizer.GetString(ProtocolModuleErrorCode.ErrorResponse, this.Address, code, (SmpParamList)response[2])); }
        }

        public void SetParameter(SmpParamList code, float value)
        {
            // Sends the float as its 4 BitConverter bytes, tagged with the FLOAT type.
            SetParameter(code, SmpDataType.FLOAT, BitConverter.GetBytes(value));
        }

        public void SetParameter(SmpParamList code, uint value)
        {
            SetParameter(code, SmpDataType.UINT_32, BitConverter.GetBytes(value));
        }
    }
}
