using System;

namespace Selvinex.SMP
{
    /// <summary>
    /// Command code of a protocol message (one byte on the wire). UNKNOWN_COMMAND_00 and the
    /// fragment codes 0x84 to 0x86 are fixed by the sockets; the stand-in module in stubs/ftd2xx
    /// uses the same numbers.
    /// </summary>
    public enum SmpCmdCode : byte
    {
        UNKNOWN_COMMAND_00 = 0x00,
        GET_STATE = 0x01,
        GET_CONFIG = 0x02,
        SET_CONFIG = 0x03,
        GET_CONFIG_EXT = 0x04,
        SET_CONFIG_EXT = 0x05,
        GET_PARAM = 0x06,
        SET_PARAM = 0x07,
        GET_TEMPERATURE = 0x08,
        CHANGE_USER = 0x10,
        CMD_FAST_STOP = 0x11,
        CMD_DEFAULT = 0x12,
        CMD_DISCONNECT = 0x13,
        CMD_FLASH_MODE = 0x14,
        CMD_FLASH_MODE_SWITCH = 0x15,
        CMD_HWTEST = 0x16,
        CMD_CALIB_CUR = 0x17,
        CMD_ERROR = 0x80,
        FRAG_FIRST = 0x84,
        FRAG_MORE = 0x85,
        FRAG_LAST = 0x86,
        FRAG_ACK = 0x87
    }

    /// <summary>
    /// Error code carried by the single data byte of an error notification.
    /// </summary>
    public enum SmpErrorCode : byte
    {
        INFO_UNKNOWN_COMMAND = 0x01,
        INFO_WRONG_PARAMETER = 0x02
    }

    /// <summary>
    /// Hardware test code, sent as a little-endian ushort; the echo check compares the low byte
    /// only, so the values stay below 256.
    /// </summary>
    public enum SmpTestCode : ushort
    {
        TEST_END,
        TEST_ERASE_EEPROM,
        TEST_TEMPERATURE,
        TEST_RAWCURRENT,
        TEST_RAWCURRENT_PTA62,
        CALIB_CURRENT,
        COMMUTATION_TABLE,
        FERRULE_RESISTOR,
        INDUCTANCE
    }

    /// <summary>
    /// State flags byte of a GET_STATE reply.
    /// </summary>
    [Flags]
    public enum SmpStateFlags : byte
    {

    }

    /// <summary>
    /// User level of a module login or of a parameter access right.
    /// </summary>
    public enum SmpUserType : byte
    {
        USER_NONE,
        USER_DEFAULT,
        USER_PROFI,
        USER_ADVANCED,
        USER_ROOT,
        USER_SPECIAL
    }

    /// <summary>
    /// Parameter section of GET_PARAM and SET_PARAM; SECT_CONFIG is the 254 that Initialize sends
    /// as a literal.
    /// </summary>
    public enum SmpParamList : byte
    {
        SECT_CONFIG = 254
    }

    /// <summary>
    /// Data type byte of a parameter on the wire.
    /// </summary>
    public enum SmpDataType : byte
    {
        DT_NONE,
        DT_BOOL,
        DT_INT8,
        DT_UINT8,
        DT_INT16,
        DT_UINT16,
        DT_INT32,
        DT_UINT32,
        DT_INT64,
        DT_UINT64,
        DT_FLOAT,
        DT_DOUBLE,
        DT_ENUM,
        DT_STRING,
        DT_BINARY,
        DT_VAR32,
        FLOAT,
        UINT_32
    }

    /// <summary>
    /// Parameter code of the extended configuration commands, a little-endian ushort on the wire.
    /// </summary>
    public enum SmpAdiParamCode : ushort
    {
        User = 1,
        UnitSystem,
        Ratio0,
        Ratio1,
        PosSystemMount,
        LastError19,
        LastError0,
        MaxMeasureCurrent,
        MaxCur,
        NomCur,
        MotorMaxVolt,
        MotorMinVolt,
        LogicMaxVolt,
        LogicMinVolt,
        MaxPosition,
        MinPosition,
        MaxTempBoard1,
        MinTempBoard1,
        MaxTempMotor,
        MinTempMotor,
        MaxTempBoard2,
        MinTempBoard2,
        MaxMeasureDiff,
        ADCoffsetPhase_A,
        ADCoffsetPhase_B,
        ADCoffsetPhase_C,
        SmpCmdSend,
        SerialDevice,
        IsGripper,
        InvertMotor,
        InvertPosSystem,
        Endless,
        DigitalInType,
        DigitalOutType,
        ProgramStartFromEEPROM,
        SerialMotor,
        Voltage,
        Type,
        I2t,
        MaxVel,
        MaxAcc,
        MaxJerk,
        PolePairs,
        FerruleResistor,
        Inductance,
        MotorConst,
        CommutationTable,
        ReferenceModus,
        UseIndex,
        DistanceFromIndex,
        MoveZeroAfterReferenced,
        MaxReferenceCurrent,
        VelocityReference,
        AccReference,
        OffsetReference,
        TimeoutReference,
        MaxDistRefSwitch,
        CurrentKR,
        CurrentTN,
        CurrentTD,
        CurrentKC,
        SpeedKR,
        SpeedTN,
        SpeedTD,
        SpeedKC,
        PositionKR,
        PositionTN,
        PositionTD,
        PositionKC,
        FeedForwardSpeed,
        FeedForwardCurrent,
        DeltaPosition,
        MaxOvershoot,
        ControllerType,
        SerialPosSystem,
        PosSystemType,
        PosSystemTicks,
        PosSystemResAmpl,
        PosSystemResFreq,
        PosSystemADCOffset,
        PosSystemMultiBit,
        PosSystemSingleBit,
        PosSystemOffset,
        PosSystemMotionThreshold,
        WaitPosReached,
        RampModeType,
        TowError,
        WaitMoveBlocked,
        SerialGear,
        SerialBrake,
        BrakeType,
        BrakeUsage,
        TimeoutBrake,
        CommMode,
        Id,
        CANBaud,
        RS232Baud,
        EepromVersion,
        EepromCRC,
        DataCRC,
        LastError1,
        LastError2,
        LastError3,
        LastError4,
        LastError5,
        LastError6,
        LastError7,
        LastError8,
        LastError9,
        LastError10,
        LastError11,
        LastError12,
        LastError13,
        LastError14,
        LastError15,
        LastError16,
        LastError17,
        LastError18,
        InternalData,
        FlashData,
        ActTempBoard1,
        ActTempMotor,
        ActTempBoard2,
        ErrorLine,
        ErrorDetail,
        ErrorFile,
        SMPType,
        OrderNumber,
        ModuleType,
        DateSWMain,
        TimeSWMain,
        HwVersionMain,
        SwVersionMain,
        DateSWOptionConnect,
        TimeSWOptionConnect,
        HwVersionOptionConnect = 32057,
        SwVersionOptionConnect = 32056,
        SerialOptionConnect = 32058,
        DateSWOption0,
        TimeSWOption0,
        HwVersionOption0,
        SwVersionOption0,
        SerialOption0,
        DateSWOption1,
        TimeSWOption1,
        HwVersionOption1,
        SwVersionOption1,
        SerialOption1,
        ProtocolVersion,
        MotorVoltage,
        LogicVoltage,
        SoftHighTmp,
        SoftLowTmp,
        OtpYearWeek,
        OtpBoardVersion,
        OtpWriteDate,
        OtpWriteTime,
        OtpPCName,
        MACAddr,
        ControlDummy,
        ControlWord,
        DigitalOut,
        DesiredPosition,
        DesiredVel,
        DesiredCur,
        DesiredAcc,
        DesiredJerk,
        DesiredPrePosition,
        StatusWord,
        ActiveCopy,
        DigitalIn,
        ActPosition,
        ActVel,
        ActCur,
        ErrorCode,
        ErrorDummy,
        SmpD_LenSend,
        SmpParam1Send,
        SmpD_LenRec,
        SmpCmdRec,
        SmpParam1Rec,
        SmpParam2Rec,
        SmpParam3Rec,
        SmpMsgCountRec,
        SmpStateRec,
        SwType = 32117
    }

    /// <summary>
    /// Firmware type of a configuration file header (one byte).
    /// </summary>
    public enum SmpSwType : byte
    {
        PTA,
        PTA_DEBUG,
        ERS,
        ERS_DEBUG,
        EVG,
        EVG_DEBUG,
        WEB,
        WEB_DEBUG,
        MAIL,
        MAIL_DEBUG,
        WEB_MAIL,
        WEB_MAIL_DEBUG
    }

    /// <summary>
    /// Communication mode of a module. The settings grid casts the list index back to this enum, so
    /// the
    /// values run from 0 in this order (EAMV offers up to COMM_MODE_LIN_ONLY, PTA up to
    /// COMM_MODE_LIN_AND_J1939, SIX up to COMM_MODE_TP_11898e_AND_J1939); the modes after it are
    /// the
    /// configuration's.
    /// </summary>
    public enum SmpCommModeType : ushort
    {
        COMM_MODE_AUTO,
        COMM_MODE_LIN_ONLY,
        COMM_MODE_LIN_AND_J1939,
        COMM_MODE_TP_11898e_AND_J1939,
        COMM_MODE_RS232,
        COMM_MODE_RS232_NO_IMPULSE_MESSAGE,
        COMM_MODE_CAN,
        COMM_MODE_CANOPEN,
        COMM_MODE_PROFI_BUS,
        COMM_MODE_USB,
        COMM_MODE_ANYBUS,
        COMM_MODE_NONE
    }

    /// <summary>
    /// Serial bit rate setting; the settings grid uses the value as list index, so it runs from 0
    /// in declaration order.
    /// </summary>
    public enum SmpRs232Baud : ushort
    {
        RS232_BAUD_1200,
        RS232_BAUD_2400,
        RS232_BAUD_4800,
        RS232_BAUD_9600,
        RS232_BAUD_19200,
        RS232_BAUD_38400,
        RS232_BAUD_57600,
        RS232_BAUD_115200
    }

    /// <summary>
    /// CAN bit rate setting; the settings grid uses the value as list index, so it runs from 0 in
    /// declaration order.
    /// </summary>
    public enum SmpCanBaud : ushort
    {
        CAN_BAUD_50,
        CAN_BAUD_100,
        CAN_BAUD_125,
        CAN_BAUD_250,
        CAN_BAUD_500,
        CAN_BAUD_1000
    }

    /// <summary>
    /// Unit system; every value after UNIT_INTERN is an integer unit system.
    /// </summary>
    public enum SmpUnitType : byte
    {
        UNIT_MM,
        UNIT_M,
        UNIT_INCH,
        UNIT_RAD,
        UNIT_GRAD,
        UNIT_INTERN,
        UNIT_MICRO_M_INTEGER,
        UNIT_MICRO_GRAD_INTEGER,
        UNIT_MICRO_INCH_INTEGER,
        UNIT_MILLI_GRAD_INTEGER
    }

    /// <summary>
    /// Display names of units (Localizer keys).
    /// </summary>
    public enum SmpUnitCode
    {
        Ampere,
        AmprePerMeasurement,
        Baud,
        Bit,
        Celsius,
        CtrlCycles,
        Degree,
        DegreePerSecond,
        DegreePerSecond2,
        DegreePerSecond3,
        Henry,
        Hertz,
        Inch,
        InchPerSecond,
        InchPerSecond2,
        InchPerSecond3,
        KiloBaud,
        KiloBit,
        KiloHertz,
        MegaBaud,
        MegaBit,
        MegaHertz,
        Metre,
        MetrePerSecond,
        MetrePerSecond2,
        MetrePerSecond3,
        MicroAmpere,
        MicroDegree,
        MicroDegreePerSecond,
        MicroDegreePerSecond2,
        MicroDegreePerSecond3,
        MicroHenry,
        MicroInch,
        MicroInchPerSecond,
        MicroInchPerSecond2,
        MicroInchPerSecond3,
        MicroMetre,
        MicroMetrePerSecond,
        MicroMetrePerSecond2,
        MicroMetrePerSecond3,
        MicroNewtonMetrePerAmpere,
        MicroNewtonMetreSecondPerRad,
        MicroOhm,
        MicroSecond,
        MicroVolt,
        MicroVoltPerAmpere,
        MilliAmpere,
        MilliDegree,
        MilliDegreePerSecond,
        MilliDegreePerSecond2,
        MilliDegreePerSecond3,
        MilliHenry,
        MilliMetre,
        MilliMetrePerSecond,
        MilliMetrePerSecond2,
        MilliMetrePerSecond3,
        MilliNewtonMetrePerAmpere,
        MilliNewtonMetreSecondPerRad,
        MilliOhm,
        MilliSecond,
        MilliVolt,
        MilliVoltPerAmpere,
        NewtonMetrePerAmpere,
        NewtonMetreSecondPerRad,
        Ohm,
        Percent,
        Rad,
        RadPerSecond,
        RadPerSecond2,
        RadPerSecond3,
        Rotation,
        RotationPerSecond,
        RotationPerSecond2,
        RotationPerSecond3,
        Second,
        Volt,
        VoltPerAmpere
    }

    /// <summary>
    /// Unit format of a parameter (Localizer keys).
    /// </summary>
    public enum SmpParamUnitFormat
    {
        Acceleration,
        Ampere,
        Baud,
        Bit,
        Celsius,
        Henry,
        Hertz,
        Jerk,
        KiloBaud,
        KiloBit,
        KiloHertz,
        MegaBaud,
        MegaBit,
        MegaHertz,
        MicroAmpere,
        MicroHenry,
        MicroNewtonMetrePerAmpere,
        MicroNewtonMetreSecondPerRad,
        MicroOhm,
        MicroSecond,
        MicroVolt,
        MicroVoltPerAmpere,
        MilliAmpere,
        MilliHenry,
        MilliNewtonMetrePerAmpere,
        MilliNewtonMetreSecondPerRad,
        MilliOhm,
        MilliSecond,
        MilliVolt,
        MilliVoltPerAmpere,
        NewtonMetrePerAmpere,
        NewtonMetreSecondPerRad,
        None,
        Ohm,
        Percent,
        Range,
        Second,
        Velocity,
        Volt,
        VoltPerAmpere
    }

    /// <summary>
    /// Parameter group.
    /// </summary>
    public enum SmpParamGroup
    {
        Brake,
        Common,
        Communication,
        Controller,
        Device,
        Ethernet,
        Gear,
        Information,
        Motor,
        None,
        OTP,
        Positioning,
        Referencing,
        Voltage
    }

    /// <summary>
    /// Display format of a parameter.
    /// </summary>
    public enum SmpParamDisplayFormat
    {
        Date,
        Decimals0,
        Decimals1,
        Default,
        HexFull,
        HexShort,
        IP,
        MAC,
        OtpAssembly,
        Time,
        Version
    }

    /// <summary>
    /// Run time type of a parameter.
    /// </summary>
    public enum SmpParamRuntimeType
    {
        Asynchronous,
        Cyclic,
        Permanent
    }

    /// <summary>
    /// Interfaces a parameter is hidden on.
    /// </summary>
    [Flags]
    public enum SmpParamBlacklist
    {
        None = 0,
        UsbHost = 1,
        Anybus = 2,
        Profibus = 4,
        Web = 8
    }

    /// <summary>
    /// Position system type (low byte of the position system flags).
    /// </summary>
    public enum SmpPosType : byte
    {
        POS_ENCODER,
        POS_ENCODER_INDEX,
        POS_ENCODER_DIFF,
        POS_ENCODER_DIFF_INDEX,
        POS_RESOLVER,
        POS_SSI
    }

    /// <summary>
    /// Position system mount (3 bits).
    /// </summary>
    public enum SmpPosMount : byte
    {
        MOUNT_INPUT_SIDE,
        MOUNT_OUTPUT_SIDE,
        MOUNT_MIDDLE_SIDE,
        MOUNT_POWER_BALL
    }

    /// <summary>
    /// Resolver excitation frequency.
    /// </summary>
    public enum SmpResolverFreq
    {
        RESOLVER_FRQ_1_KHZ,
        RESOLVER_FRQ_2_KHZ,
        RESOLVER_FRQ_4_KHZ,
        RESOLVER_FRQ_8_KHZ
    }

    /// <summary>
    /// Reference run type (low byte of the reference flags).
    /// </summary>
    public enum SmpReferenceType : byte
    {
        REF_NONE,
        REF_VEL_LEFT,
        REF_VEL_RIGHT,
        REF_VEL_LEFT_DIST,
        REF_VEL_RIGHT_DIST,
        REF_CURRENT_LEFT,
        REF_CURRENT_RIGHT,
        REF_CURRENT_LEFT_DIST,
        REF_CURRENT_RIGHT_DIST,
        REF_SWITCH_INTERN_LEFT,
        REF_SWITCH_INTERN_RIGHT,
        REF_SWITCH_EXTERN_LEFT,
        REF_SWITCH_EXTERN_RIGHT
    }

    /// <summary>
    /// Positioning ramp type (3 bits).
    /// </summary>
    public enum SmpRampModeType : byte
    {
        RAMP_TRAPEZ,
        RAMP_JERK,
        RAMP_LINEAR,
        RAMP_NO_RAMP
    }

    /// <summary>
    /// Motor design (low byte of the motor flags).
    /// </summary>
    public enum SmpMotorType : byte
    {
        MOTOR_DC,
        MOTOR_BLDC,
        MOTOR_PMSM,
        LINEAR
    }

    /// <summary>
    /// Brake type of the PTA brake settings; BRAKE_TYPE_NONE, the configuration's name, is
    /// BRAKE_NONE.
    /// </summary>
    public enum SmpBrakeType : ushort
    {
        BRAKE_NONE,
        BRAKE_TYPE_MAGNETIC_12V,
        BRAKE_TYPE_MAGNETIC_24V,
        BRAKE_TYPE_MAGNETIC_48V,
        BRAKE_TYPE_NONE = BRAKE_NONE
    }

    /// <summary>
    /// Brake usage of the PTA brake settings.
    /// </summary>
    public enum SmpBrakeUsageType : ushort
    {
        BRAKE_USE_NO_USE,
        BRAKE_USE_ERROR_ONLY,
        BRAKE_USE_NORMAL
    }

    /// <summary>
    /// Controller structure (3 bits).
    /// </summary>
    public enum SmpControllerType : byte
    {
        CONTROLLER_CURRENT_SPEED,
        CONTROLLER_CASCADE,
        CONTROLLER_SPEED_CUR_LIMIT,
        CONTROLLER_SPEED_PWM_LIMIT,
        CONTROLLER_POS_CASCADE
    }

    /// <summary>
    /// Digital input usage (3 bits).
    /// </summary>
    public enum SmpDigitalInType : byte
    {
        DIGITAL_IN_NORMAL
    }

    /// <summary>
    /// Digital output usage (3 bits).
    /// </summary>
    public enum SmpDigitalOutType : byte
    {
        DIGITAL_OUT_NORMAL
    }

    /// <summary>
    /// Analog output usage (3 bits).
    /// </summary>
    public enum SmpAnalogOutType : byte
    {

    }

    /// <summary>
    /// Internal input usage (2 bits).
    /// </summary>
    public enum SmpInternalInUsage : byte
    {

    }

    /// <summary>
    /// Settings of the legacy PTA configuration list (Localizer keys).
    /// </summary>
    public enum SmpLegacyParameter
    {
        ADCoffsetPhase_A,
        ADCoffsetPhase_B,
        AccReference,
        Baud,
        CanBaud,
        Communication,
        CommutationTable,
        CurrentKC,
        CurrentKR,
        CurrentTD,
        CurrentTN,
        DeltaPosition,
        DigitalInUsage,
        DigitalOutUsage,
        DistanceFromIndex,
        Endless,
        FeedForwardCurrent,
        FeedForwardSpeed,
        FerruleResistor,
        I2T,
        Id,
        Inductance,
        InvertMotor,
        InvertPosSystem,
        MaxAcc,
        MaxCur,
        MaxDistRefSwitch,
        MaxJerk,
        MaxMeasureCurrent,
        MaxOvershoot,
        MaxPosition,
        MaxTemperature,
        MaxVel,
        MinPosition,
        MinTemperature,
        ModuleGroup,
        MotorConst,
        MoveZeroAfterReferenced,
        NomCur,
        OffsetReference,
        PolePairs,
        PosRampType,
        PosSystemADCOffset,
        PosSystemMotionThreshold,
        PosSystemMount,
        PosSystemMultiBit,
        PosSystemOffset,
        PosSystemResAmpl,
        PosSystemResFreq,
        PosSystemSingleBit,
        PosSystemTicks,
        PosSystemType,
        PositionKC,
        PositionKR,
        PositionTD,
        PositionTN,
        ProgramStartFromEEPROM,
        Ratio0,
        Ratio1,
        ReferenceCurrent,
        SerialBrake,
        SerialDevice,
        SerialGear,
        SerialMotor,
        SerialPosSystem,
        SpeedKC,
        SpeedKR,
        SpeedTD,
        SpeedTN,
        Structure,
        TimeoutBrake,
        TimeoutReference,
        TowError,
        TypeBrake,
        TypeMotor,
        TypeReference,
        UnitSystem,
        UsageBrake,
        UseIndex,
        VelocityReference,
        Voltage
    }

    /// <summary>
    /// Groups of the legacy PTA configuration list (Localizer keys).
    /// </summary>
    public enum SmpLegacyGroup
    {
        Device,
        Referencing,
        Positioning,
        Motor,
        Controller,
        Gear,
        Brake
    }
}
