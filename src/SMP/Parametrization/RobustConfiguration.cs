/*
 * Builds the catalogue of device parameters as a list of typed ConfigurationParameter objects,
 * each tagged with an AdiParamCode, two UserType levels and a ParameterGroup, and defines the
 * order in which such parameters are written. The constructor fills Parameters once, group by
 * group. CloneParameter looks up an entry by code and returns what Clone gives back, so callers
 * work on that object instead of the stored entry. The nested WritingOrder comparer reads the two
 * static arrays writingFirst and writingLast, which all instances share. It places the parameters
 * other limits depend on at the front, SmpCmdSend at the end and everything else in between by
 * code value.
 */
using System;
using System.Collections.Generic;
using AdiParamCode = Selvinex.SMP.SmpAdiParamCode;
using BrakeType = Selvinex.SMP.SmpBrakeType;
using BrakeUsageType = Selvinex.SMP.SmpBrakeUsageType;
using CanBaud = Selvinex.SMP.SmpCanBaud;
using CommModeType = Selvinex.SMP.SmpCommModeType;
using ControllerType = Selvinex.SMP.SmpControllerType;
using DigitalInType = Selvinex.SMP.SmpDigitalInType;
using DigitalOutType = Selvinex.SMP.SmpDigitalOutType;
using MotorType = Selvinex.SMP.SmpMotorType;
using PosMount = Selvinex.SMP.SmpPosMount;
using PosType = Selvinex.SMP.SmpPosType;
using RampModeType = Selvinex.SMP.SmpRampModeType;
using ReferenceType = Selvinex.SMP.SmpReferenceType;
using ResolverFreq = Selvinex.SMP.SmpResolverFreq;
using Rs232Baud = Selvinex.SMP.SmpRs232Baud;
using SwType = Selvinex.SMP.SmpSwType;
using UnitType = Selvinex.SMP.SmpUnitType;
using UserType = Selvinex.SMP.SmpUserType;

namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// Represents all possible EEPROM parameters - a "Robust Configuration".
    /// Each parameter is defined with its type, its read and write user level, and its parameter group.
    /// </summary>
    class RobustConfiguration
    {
        /// <summary>
        /// Gets or sets the list of all parameters.
        /// </summary>
        public List<ConfigurationParameter> Parameters { get; private set; }

        /// <summary>
        /// Category attached to each parameter as its fourth constructor argument. The constructor
        /// adds its blocks in a different order (Device first, Cyclic last) than the members are
        /// declared here, so a parameter's position in the list does not follow this enum.
        /// </summary>
        public enum ParameterGroup
        {
            /// <summary>
            /// No explicit values are given, so Cyclic has the underlying value 0 and each
            /// following member is one higher, up to Special at 12; any code that stores or
            /// compares these numbers depends on this declaration order.
            /// </summary>
            Cyclic,
            Motor,
            Voltage,
            Gear,
            Brake,
            Referencing,
            Controller,
            Positioning,
            Device,
            Communication,
            Common,
            Info,
            Special
        }

        /// <summary>
        /// Represents parameters that must be written in the specified order.
        /// Parameter müssen in der vorgeschriebenen Reihenfolge geschrieben werden.
        /// </summary>
        private static readonly AdiParamCode[] writingFirst = {
            AdiParamCode.User, // Required because of user-specific function code compatibility check.
            AdiParamCode.UnitSystem,

            // These parameters should be written in a specific order to enable the validation of min and max leveled parameters.
            AdiParamCode.Ratio0,
            AdiParamCode.Ratio1,
            AdiParamCode.PosSystemMount,

            AdiParamCode.LastError19,
            AdiParamCode.LastError0,

            // These parameters require that the controller is in the "Setup" State.
            AdiParamCode.MaxMeasureCurrent, // (Should be first, because of other boundaries depend on this)
            AdiParamCode.MaxCur, //  (Should be first, because some controller parameter boundaries depends on this value)
            AdiParamCode.NomCur, // (Should be first, because some controller parameter boundaries depends on this value)
            AdiParamCode.MotorMaxVolt, // (Should be first, because some controller parameter boundaries depends on this value)
            AdiParamCode.MotorMinVolt, // (Should be first, because some controller parameter boundaries depends on this value)
            AdiParamCode.LogicMaxVolt, // (Should be first, because some controller parameter boundaries depends on this value)
            AdiParamCode.LogicMinVolt, // (Should be first, because some controller parameter boundaries depends on this value)

            // Should be first because referencing tasks depend on these values.
            AdiParamCode.MaxPosition, 
            AdiParamCode.MinPosition,

            // These parameters should be written in a specific order to enable the validation of min and max leveled parameters.
            AdiParamCode.MaxTempBoard1, 
            AdiParamCode.MinTempBoard1,

            AdiParamCode.MaxTempMotor,
            AdiParamCode.MinTempMotor,

            AdiParamCode.MaxTempBoard2,
            AdiParamCode.MinTempBoard2,

            AdiParamCode.MaxMeasureDiff, 

            // ADC Offsets must be changed first, because 0 is a necessary value to set the delta delta values.
            AdiParamCode.ADCoffsetPhase_A,
            AdiParamCode.ADCoffsetPhase_B,
            AdiParamCode.ADCoffsetPhase_C
        };

        /// <summary>
        /// Represents parameters that must be written in the specified order in the end.
        /// Parameter die in der vorgeschriebene Reihenfolge am Ende geschrieben werden.
        /// </summary>
        private static readonly AdiParamCode[] writingLast = {
            // Causes a reboot.
            AdiParamCode.SmpCmdSend
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="RobustConfiguration"/> class.
        /// Initialisiert eine neue instanz der <see cref="RobustConfiguration"/> Klasse.
        /// </summary>
        public RobustConfiguration()
        {
            // The list is built anew for every instance, so each RobustConfiguration holds its own
            // parameter objects; the private setter stops outside code from replacing the list,
            // but its contents can still be changed through the reference the getter returns.
            this.Parameters = new List<ConfigurationParameter>();

            // Device
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialDevice, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Device));
            // By the class summary the two UserType arguments are the read and write levels;
            // read-only values further down, such as StatusWord, pass USER_NONE as the second one.
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.IsGripper, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            // The arguments after the group are the UnitType members handed to the enumeration
            // parameter, ten in total. UnitSystem is at index 1 of writingFirst, right after User,
            // so WritingOrder writes it before the gear ratios and every limit that follows it in
            // that array.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.UnitSystem, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Device,
                UnitType.UNIT_MM, UnitType.UNIT_M, UnitType.UNIT_INCH, UnitType.UNIT_RAD, UnitType.UNIT_GRAD,
                UnitType.UNIT_INTERN, UnitType.UNIT_MICRO_M_INTEGER, UnitType.UNIT_MICRO_GRAD_INTEGER,
                UnitType.UNIT_MICRO_INCH_INTEGER, UnitType.UNIT_MILLI_GRAD_INTEGER
                ));
            // InvertMotor, InvertPosSystem and Endless share the DEFAULT and PROFI levels of this
            // block. None of them is in writingFirst or writingLast, so WritingOrder places them
            // after all 26 front entries, ordered among the other unlisted codes by AdiParamCode
            // value.
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.InvertMotor, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.InvertPosSystem, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.Endless, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            // Only one DigitalInType member, DIGITAL_IN_NORMAL, is passed, and DigitalOutType on
            // the next line likewise gets only DIGITAL_OUT_NORMAL.
            this.Parameters.Add(new ParameterEnumeration(AdiParamCode.DigitalInType, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device, DigitalInType.DIGITAL_IN_NORMAL));
            this.Parameters.Add(new ParameterEnumeration(AdiParamCode.DigitalOutType, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device, DigitalOutType.DIGITAL_OUT_NORMAL));
            // MinPosition is added before MaxPosition here, but writingFirst lists MaxPosition at
            // index 14 and MinPosition at 15, so after a sort with WritingOrder the maximum is
            // written first; the order of this list does not decide the write order.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MinPosition, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxPosition, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Device));
            // The six temperature limits pass an extra trailing argument of 1 that the other
            // Float32 entries omit. In writingFirst each Max comes directly before its Min:
            // MaxTempBoard1 at 16, MinTempBoard1 at 17, MaxTempMotor at 18, MinTempMotor at 19,
            // MaxTempBoard2 at 20 and MinTempBoard2 at 21.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MinTempBoard1, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxTempBoard1, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MinTempMotor, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxTempMotor, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MinTempBoard2, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxTempBoard2, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Device, 1));
            // ProgramStartFromEEPROM is the only Device entry whose two levels are both
            // USER_ADVANCED.
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.ProgramStartFromEEPROM, UserType.USER_ADVANCED, UserType.USER_ADVANCED, ParameterGroup.Device));

            // Motor
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialMotor, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Motor));
            // Voltage and PolePairs are UInt8 entries. Together with FerruleResistor, Inductance,
            // MotorConst, CommutationTable and MaxMeasureDiff, they are the Motor entries whose
            // second level is USER_ROOT.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.Voltage, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            // Type is given three MotorType members: DC, BLDC and PMSM.
            this.Parameters.Add(new ParameterEnumeration(AdiParamCode.Type, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor, MotorType.MOTOR_DC, MotorType.MOTOR_BLDC, MotorType.MOTOR_PMSM));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.I2t, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            // MaxCur and NomCur sit at indices 8 and 9 of writingFirst, after MaxMeasureCurrent at
            // 7. A sort with WritingOrder therefore writes MaxMeasureCurrent, MaxCur and NomCur in
            // that order, although this list adds MaxCur first and MaxMeasureCurrent later in the
            // Motor block.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxCur, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.NomCur, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            // MaxVel, MaxAcc and MaxJerk are not in writingFirst, so they are written among the
            // unlisted codes by code value, after the current and voltage limits.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxVel, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxAcc, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxJerk, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.PolePairs, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.FerruleResistor, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.Inductance, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MotorConst, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.CommutationTable, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            // MaxMeasureCurrent has USER_SPECIAL as second level and is the first of the
            // setup-state entries in writingFirst, ahead of MaxCur, NomCur and the four voltage
            // limits.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxMeasureCurrent, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxMeasureDiff, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Motor));
            // The three ADC phase offsets are the last entries of writingFirst (indices 23, 24 and
            // 25), so they are written after every other front-ordered parameter but before any
            // unlisted one.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ADCoffsetPhase_A, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ADCoffsetPhase_B, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Motor));
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ADCoffsetPhase_C, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Motor));

            // Referencing
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.ReferenceModus, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing,
                ReferenceType.REF_NONE, ReferenceType.REF_VEL_LEFT, ReferenceType.REF_VEL_RIGHT,
                ReferenceType.REF_VEL_LEFT_DIST, ReferenceType.REF_VEL_RIGHT_DIST, ReferenceType.REF_CURRENT_LEFT, ReferenceType.REF_CURRENT_RIGHT,
                ReferenceType.REF_CURRENT_LEFT_DIST, ReferenceType.REF_CURRENT_RIGHT_DIST, ReferenceType.REF_SWITCH_INTERN_LEFT,
                ReferenceType.REF_SWITCH_INTERN_RIGHT, ReferenceType.REF_SWITCH_EXTERN_LEFT, ReferenceType.REF_SWITCH_EXTERN_RIGHT
                ));

            // UseIndex and DistanceFromIndex follow the ReferenceModus enumeration, which is given
            // thirteen ReferenceType members, from REF_NONE to REF_SWITCH_EXTERN_RIGHT.
            this.Parameters.Add(new ParameterBoolean(AdiParamCode.UseIndex, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.DistanceFromIndex, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));

            this.Parameters.Add(new ParameterBoolean(AdiParamCode.MoveZeroAfterReferenced, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            // MaxReferenceCurrent is a UInt8, while the velocity, acceleration, offset and timeout
            // values below are Float32. No Referencing entry is in writingFirst, although that
            // array's comment ties MaxPosition and MinPosition to referencing.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.MaxReferenceCurrent, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            // VelocityReference, AccReference, OffsetReference and TimeoutReference share the
            // DEFAULT and PROFI levels and are written in code-value order among the unlisted
            // parameters.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.VelocityReference, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.AccReference, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.OffsetReference, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.TimeoutReference, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Referencing));
            // MaxDistRefSwitch is the only Referencing entry whose second level is USER_ADVANCED
            // instead of USER_PROFI.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.MaxDistRefSwitch, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Referencing));

            // Controller
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.CurrentKR, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            // Controller gains come in sets of KR, TN, TD and KC for the current, speed and
            // position loops, each a Float32.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.CurrentTN, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            // TD and KC of every loop, like both feed-forward values further down, use PROFI and
            // ROOT as levels, while KR and TN use DEFAULT and PROFI.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.CurrentTD, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.CurrentKC, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SpeedKR, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SpeedTN, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SpeedTD, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SpeedKC, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PositionKR, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PositionTN, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PositionTD, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PositionKC, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.FeedForwardSpeed, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.FeedForwardCurrent, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Controller));
            // DeltaPosition keeps the DEFAULT and PROFI pair, and MaxOvershoot below has
            // USER_ADVANCED for both levels.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DeltaPosition, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Controller));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MaxOvershoot, UserType.USER_ADVANCED, UserType.USER_ADVANCED, ParameterGroup.Controller));
            // ControllerType has USER_PROFI for both levels and is given five ControllerType
            // members.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.ControllerType, UserType.USER_PROFI, UserType.USER_PROFI, ParameterGroup.Controller, ControllerType.CONTROLLER_CURRENT_SPEED, ControllerType.CONTROLLER_CASCADE,
                ControllerType.CONTROLLER_SPEED_CUR_LIMIT, ControllerType.CONTROLLER_SPEED_PWM_LIMIT, ControllerType.CONTROLLER_POS_CASCADE
                ));

            // Positioning
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialPosSystem, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Positioning));
            // PosSystemType is given five PosType members: four encoder variants and POS_RESOLVER.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.PosSystemType, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning, PosType.POS_ENCODER,
                PosType.POS_ENCODER_INDEX, PosType.POS_ENCODER_DIFF, PosType.POS_ENCODER_DIFF_INDEX, PosType.POS_RESOLVER
                ));
            // PosSystemMount is at index 4 of writingFirst, right after Ratio0 and Ratio1, so it
            // is written before the error slots and all setup-state limits in that array.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.PosSystemMount, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning,
                PosMount.MOUNT_INPUT_SIDE, PosMount.MOUNT_OUTPUT_SIDE, PosMount.MOUNT_MIDDLE_SIDE
                ));
            // PosSystemTicks is a UInt16 and PosSystemResAmpl on the next line a UInt8, both with
            // DEFAULT and ADVANCED levels like most Positioning entries.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.PosSystemTicks, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.PosSystemResAmpl, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            // The resolver frequency is given four ResolverFreq members, from 1 to 8 kHz.
            this.Parameters.Add(new ParameterEnumeration(AdiParamCode.PosSystemResFreq, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning,
                ResolverFreq.RESOLVER_FRQ_1_KHZ, ResolverFreq.RESOLVER_FRQ_2_KHZ, ResolverFreq.RESOLVER_FRQ_4_KHZ, ResolverFreq.RESOLVER_FRQ_8_KHZ));
            // PosSystemADCOffset is the only ParameterInt16 in the list, so it is the one integer
            // entry built as a signed type.
            this.Parameters.Add(new ParameterInt16(AdiParamCode.PosSystemADCOffset, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            // PosSystemMultiBit and PosSystemSingleBit are both UInt8 entries with the same
            // levels.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.PosSystemMultiBit, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.PosSystemSingleBit, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PosSystemOffset, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Positioning));
            // PosSystemMotionThreshold and WaitPosReached switch to PROFI as second level, unlike
            // the ADVANCED sensor settings above.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.PosSystemMotionThreshold, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Positioning));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.WaitPosReached, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Positioning));
            // RampModeType is given four members: trapezoid, jerk, linear and no ramp.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.RampModeType, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Positioning, RampModeType.RAMP_TRAPEZ,
                RampModeType.RAMP_JERK, RampModeType.RAMP_LINEAR, RampModeType.RAMP_NO_RAMP
                ));
            // TowError and WaitMoveBlocked close the Positioning block, both Float32 with DEFAULT
            // and PROFI levels.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.TowError, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Positioning));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.WaitMoveBlocked, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Positioning));

            // Voltage
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MotorMinVolt, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Voltage));
            // The voltage limits are added Min then Max, but writingFirst orders them MotorMaxVolt
            // (10), MotorMinVolt (11), LogicMaxVolt (12), LogicMinVolt (13), and a sort with
            // WritingOrder follows the array.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MotorMaxVolt, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Voltage));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.LogicMinVolt, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Voltage));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.LogicMaxVolt, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Voltage));

            // Gear
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialGear, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Gear));
            // Ratio0 and Ratio1 are at indices 2 and 3 of writingFirst, so under WritingOrder they
            // come right after User and UnitSystem and before PosSystemMount.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.Ratio0, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Gear));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.Ratio1, UserType.USER_DEFAULT, UserType.USER_PROFI, ParameterGroup.Gear));

            // Brake
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialBrake, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Brake));
            // BrakeType is given four BrakeType members, from BRAKE_TYPE_NONE to the 48 V magnetic
            // brake.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.BrakeType, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Brake, BrakeType.BRAKE_TYPE_NONE,
                BrakeType.BRAKE_TYPE_MAGNETIC_12V, BrakeType.BRAKE_TYPE_MAGNETIC_24V, BrakeType.BRAKE_TYPE_MAGNETIC_48V
                ));
            // BrakeUsage is given three BrakeUsageType members: no use, error only and normal.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.BrakeUsage, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Brake,
                BrakeUsageType.BRAKE_USE_NO_USE, BrakeUsageType.BRAKE_USE_ERROR_ONLY, BrakeUsageType.BRAKE_USE_NORMAL
                ));
            // TimeoutBrake is the one Float32 in the Brake block and uses the same DEFAULT and
            // ADVANCED levels as the two enumerations.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.TimeoutBrake, UserType.USER_DEFAULT, UserType.USER_ADVANCED, ParameterGroup.Brake));

            // Communication
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.CommMode, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Communication,
                CommModeType.COMM_MODE_AUTO, CommModeType.COMM_MODE_RS232, CommModeType.COMM_MODE_RS232_NO_IMPULSE_MESSAGE,
                CommModeType.COMM_MODE_CAN, CommModeType.COMM_MODE_CANOPEN, CommModeType.COMM_MODE_PROFI_BUS,
                CommModeType.COMM_MODE_USB, CommModeType.COMM_MODE_ANYBUS, CommModeType.COMM_MODE_NONE
                ));
            // Id, like CommMode and CANBaud, has USER_NONE as second level, while RS232Baud below
            // has USER_DEFAULT for both.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.Id, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Communication));
            // CANBaud is given six CanBaud members, from 50 to 1000.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.CANBaud, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Communication,
                CanBaud.CAN_BAUD_50, CanBaud.CAN_BAUD_100, CanBaud.CAN_BAUD_125, CanBaud.CAN_BAUD_250, CanBaud.CAN_BAUD_500, CanBaud.CAN_BAUD_1000
                ));
            // RS232Baud is given eight Rs232Baud members, from 1200 to 115200.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.RS232Baud, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Communication,
                Rs232Baud.RS232_BAUD_1200, Rs232Baud.RS232_BAUD_2400, Rs232Baud.RS232_BAUD_4800, Rs232Baud.RS232_BAUD_9600,
                Rs232Baud.RS232_BAUD_19200, Rs232Baud.RS232_BAUD_38400, Rs232Baud.RS232_BAUD_57600, Rs232Baud.RS232_BAUD_115200
                ));

            // Common
            this.Parameters.Add(new ParameterUInt16Hex(AdiParamCode.EepromVersion, UserType.USER_DEFAULT, UserType.USER_ROOT, ParameterGroup.Common));
            // EepromCRC and DataCRC use ParameterUInt16Hex like EepromVersion, but their second
            // level is USER_NONE instead of USER_ROOT.
            this.Parameters.Add(new ParameterUInt16Hex(AdiParamCode.EepromCRC, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Common));
            this.Parameters.Add(new ParameterUInt16Hex(AdiParamCode.DataCRC, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Common));

            // Info
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError0, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            // LastError0 to LastError19 are twenty ParameterUInt8Error entries with identical
            // levels and group. Only LastError19 (index 5) and LastError0 (index 6) are in
            // writingFirst, so those two are written early in that order, while LastError1 to
            // LastError18 fall to the code-value ordering.
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError1, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError2, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError3, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError4, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError5, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError6, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError7, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError8, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError9, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError10, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError11, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError12, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError13, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError14, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError15, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError16, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError17, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError18, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));
            this.Parameters.Add(new ParameterUInt8Error(AdiParamCode.LastError19, UserType.USER_PROFI, UserType.USER_ROOT, ParameterGroup.Info));

            // Special
            this.Parameters.Add(new ParameterBinary(AdiParamCode.InternalData, UserType.USER_SPECIAL, UserType.USER_NONE, ParameterGroup.Special));
            // InternalData and FlashData are ParameterBinary entries with USER_SPECIAL as first
            // level; FlashData also has USER_SPECIAL as second level, where InternalData has
            // USER_NONE.
            this.Parameters.Add(new ParameterBinary(AdiParamCode.FlashData, UserType.USER_SPECIAL, UserType.USER_SPECIAL, ParameterGroup.Special));
            // The three actual temperatures have PROFI as first level and USER_NONE as second,
            // unlike their Min and Max limits in the Device block.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActTempBoard1, UserType.USER_PROFI, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActTempMotor, UserType.USER_PROFI, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActTempBoard2, UserType.USER_PROFI, UserType.USER_NONE, ParameterGroup.Special));
            // ErrorLine is a UInt16, ErrorDetail a Float32 and ErrorFile an ASCII string, all with
            // USER_NONE as second level.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ErrorLine, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ErrorDetail, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterAsciiString(AdiParamCode.ErrorFile, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            // SMPType is given twelve SwType members, each plain name followed by its _DEBUG
            // counterpart.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.SMPType, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special,
                SwType.PTA, SwType.PTA_DEBUG, SwType.ERS, SwType.ERS_DEBUG, SwType.EVG, SwType.EVG_DEBUG, SwType.WEB,
                SwType.WEB_DEBUG, SwType.MAIL, SwType.MAIL_DEBUG, SwType.WEB_MAIL, SwType.WEB_MAIL_DEBUG
                ));
            // OrderNumber and ModuleType use USER_SPECIAL as second level, like the serial numbers
            // of the other groups.
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.OrderNumber, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Special));
            this.Parameters.Add(new ParameterAsciiString(AdiParamCode.ModuleType, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Special));
            // Date, time, hardware version and software version come as a set of four for Main,
            // and again, each with a serial number added, for OptionConnect, Option0 and Option1.
            // The date, time and version entries use dedicated parameter types and have USER_NONE
            // as second level.
            this.Parameters.Add(new ParameterUInt32Date(AdiParamCode.DateSWMain, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Time(AdiParamCode.TimeSWMain, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.HwVersionMain, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.SwVersionMain, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Date(AdiParamCode.DateSWOptionConnect, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Time(AdiParamCode.TimeSWOptionConnect, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.HwVersionOptionConnect, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.SwVersionOptionConnect, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialOptionConnect, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Date(AdiParamCode.DateSWOption0, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Time(AdiParamCode.TimeSWOption0, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.HwVersionOption0, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.SwVersionOption0, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialOption0, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Date(AdiParamCode.DateSWOption1, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Time(AdiParamCode.TimeSWOption1, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.HwVersionOption1, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16Version(AdiParamCode.SwVersionOption1, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32(AdiParamCode.SerialOption1, UserType.USER_DEFAULT, UserType.USER_SPECIAL, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ProtocolVersion, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            // MotorVoltage and LogicVoltage are Float32 values with USER_NONE as second level,
            // separate from the Min and Max voltage limits in the Voltage block.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.MotorVoltage, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.LogicVoltage, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Special));
            // SoftHighTmp and SoftLowTmp are the only Special entries with USER_PROFI for both
            // levels.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SoftHighTmp, UserType.USER_PROFI, UserType.USER_PROFI, ParameterGroup.Special));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SoftLowTmp, UserType.USER_PROFI, UserType.USER_PROFI, ParameterGroup.Special));
            // User is given four UserType members, DEFAULT, PROFI, ADVANCED and ROOT, but not
            // USER_NONE or USER_SPECIAL. It has index 0 in writingFirst, so it is the first
            // parameter of any set sorted with WritingOrder, ahead even of UnitSystem.
            this.Parameters.Add(new ParameterEnumeration(
                AdiParamCode.User, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Special,
                UserType.USER_DEFAULT, UserType.USER_PROFI, UserType.USER_ADVANCED, UserType.USER_ROOT
                ));
            // The Otp entries have USER_ROOT as first level and USER_NONE as second; OtpWriteDate
            // and OtpWriteTime reuse the date and time types from above.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.OtpYearWeek, UserType.USER_ROOT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.OtpBoardVersion, UserType.USER_ROOT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Date(AdiParamCode.OtpWriteDate, UserType.USER_ROOT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterUInt32Time(AdiParamCode.OtpWriteTime, UserType.USER_ROOT, UserType.USER_NONE, ParameterGroup.Special));
            this.Parameters.Add(new ParameterAsciiString(AdiParamCode.OtpPCName, UserType.USER_ROOT, UserType.USER_NONE, ParameterGroup.Special));
            // MACAddr uses ParameterUInt64Mac with ROOT and SPECIAL as its levels.
            this.Parameters.Add(new ParameterUInt64Mac(AdiParamCode.MACAddr, UserType.USER_ROOT, UserType.USER_SPECIAL, ParameterGroup.Special));

            // Cyclic
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.ControlDummy, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            // From ControlDummy to DesiredPrePosition the Cyclic entries have USER_DEFAULT for
            // both levels.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.ControlWord, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.DigitalOut, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredPosition, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredVel, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredCur, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredAcc, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredJerk, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.DesiredPrePosition, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            // From StatusWord through ErrorDummy the second level is USER_NONE.
            this.Parameters.Add(new ParameterUInt16(AdiParamCode.StatusWord, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.ActiveCopy, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.DigitalIn, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActPosition, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActVel, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.ActCur, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.ErrorCode, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.ErrorDummy, UserType.USER_DEFAULT, UserType.USER_NONE, ParameterGroup.Cyclic));
            // The Send and Rec entries from SmpD_LenSend to SmpStateRec go back to USER_DEFAULT
            // for both levels.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpD_LenSend, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            // SmpCmdSend is the only code in writingLast, so WritingOrder sorts it after every
            // other parameter; the array's comment says writing it causes a reboot.
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpCmdSend, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SmpParam1Send, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpD_LenRec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpCmdRec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            // SmpParam1Rec to SmpParam3Rec are Float32 while the length, command, counter and
            // state fields around them are UInt8.
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SmpParam1Rec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SmpParam2Rec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterFloat32(AdiParamCode.SmpParam3Rec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpMsgCountRec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
            this.Parameters.Add(new ParameterUInt8(AdiParamCode.SmpStateRec, UserType.USER_DEFAULT, UserType.USER_DEFAULT, ParameterGroup.Cyclic));
        }

        /// <summary>
        /// Clones the parameter with the specified code.
        /// Erstelle ein  klonne Parameter mit der angegebenen Code.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>The new clone of parameter.</returns>
        public ConfigurationParameter CloneParameter(AdiParamCode code)
        {
            // List.Find returns the first entry whose Code matches, or null when none does.
            ConfigurationParameter parameter = this.Parameters.Find(i => i.Code == code);
            // An unknown code raises NotSupportedException instead of yielding null, so callers
            // need not check the result for null.
            if (parameter == null)
                throw new NotSupportedException();

            // The object returned by Clone is handed back, not the entry held in Parameters.
            return parameter.Clone();
        }

        /// <summary>
        /// Represents the writing order for parameters.
        /// </summary>
        public class WritingOrder : IComparer<ConfigurationParameter>
        {
            /// <summary>
            /// Returns a negative value when parameter1 is written before parameter2 and a positive
            /// one when after. It returns zero only when both codes are equal, so it can serve as
            /// the comparer for List.Sort over ConfigurationParameter items.
            /// </summary>
            public int Compare(ConfigurationParameter parameter1, ConfigurationParameter parameter2)
            {
                // Compare all parameter that are required by others to write first indices, and others to write required parameter.
                int firstIndex1 = Array.FindIndex(writingFirst, i => i == parameter1.Code);
                // Array.FindIndex gives -1 for a code that is not listed, for example MaxVel, and
                // 8 for MaxCur.
                int firstIndex2 = Array.FindIndex(writingFirst, i => i == parameter2.Code);
                // lastIndex is 0 for SmpCmdSend and -1 for every other code, since writingLast
                // holds that one entry.
                int lastIndex1 = Array.FindIndex(writingLast, i => i == parameter1.Code);
                int lastIndex2 = Array.FindIndex(writingLast, i => i == parameter2.Code);
                // The branches apply in order. Two front codes compare by array index, so User (0)
                // comes before MaxCur (8), and two back codes compare by writingLast index. Then a
                // front code on the left or SmpCmdSend on the right gives -1, so MaxVel against
                // SmpCmdSend yields -1, and the mirrored cases give 1. Two unlisted codes compare
                // by enum value. A code placed in both arrays would take the first branch it
                // matches; the arrays shown share none.
                if (firstIndex1 >= 0 && firstIndex2 >= 0)
                    return firstIndex1.CompareTo(firstIndex2);
                else if (lastIndex1 >= 0 && lastIndex2 >= 0)
                    return lastIndex1.CompareTo(lastIndex2);
                else if (firstIndex1 >= 0 || lastIndex2 >= 0)
                    return -1;
                else if (firstIndex2 >= 0 || lastIndex1 >= 0)
                    return 1;
                else
                    // Default comparison between code.
                    return parameter1.Code.CompareTo(parameter2.Code);
            }
        }
    }
}
