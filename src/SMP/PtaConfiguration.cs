/*
 * Holds a device configuration record as a fixed-layout value type that is converted to and from
 * raw bytes by marshalling, with two CRC-16 fields at its end. Create parses a byte array or a
 * stream into the struct, ToBytes marshals it back, ValidCrc checks the trailing checksum, and
 * AdjustChecksums recomputes both checksums for a given firmware number. The unit properties map
 * the device's unit system to localized unit strings. GenerateParameterList reads the nested
 * settings into a flat list of labelled entries, using those unit strings and the device, position
 * system, motor and brake types to choose which entries appear.
 */
using System.IO;
using System.Runtime.InteropServices;
using Selvinex.Common;
using S = g.S;

namespace Selvinex.SMP
{
    /// <summary>
    /// As a value type, assignment copies the whole record. AdjustChecksums relies on this to zero
    /// fields in a copy without changing the instance it is called on.
    /// </summary>
    internal struct PtaConfiguration
    {
        /// <summary>
        /// With a struct's default sequential layout, declaration order fixes where each section
        /// sits in the marshalled byte image. Reordering or inserting fields moves every later
        /// offset and changes both checksums.
        /// </summary>
        public PtaConfigurationDeviceSettings Device;

        public PtaConfigurationMotorSettings Motor;

        public PtaConfigurationGearSettings Gear;

        public PtaConfigurationBrakeSettings Brake;

        public PtaConfigurationPosSystemSettings PosSystem;

        public PtaConfigurationExtendedSettings Extended;

        /// <summary>
        /// Checksum over the image of a copy in which AdjustChecksums has zeroed per-device fields
        /// and firmware-dependent fields. It spans everything before the image's final four bytes.
        /// ValidCrc does not verify it on its own.
        /// </summary>
        public ushort DataCrc16;

        /// <summary>
        /// Checksum over every byte of the image except its last two, so it also covers DataCrc16
        /// and has to be computed after DataCrc16 is set.
        /// </summary>
        public ushort Crc16;


        /// <summary>
        /// Marshalled size of the struct, computed once at type initialization. Create(Stream)
        /// reads this many bytes, and both checksum spans are measured back from it.
        /// </summary>
        public static int DATA_LENGTH = Marshal.SizeOf(typeof(PtaConfiguration));

        /// <summary>
        /// Marshals the current values and compares Crc16 with a CRC-16 of all but the last two
        /// bytes. DataCrc16 lies inside that span but is not checked against its own data. Changing
        /// any field after AdjustChecksums makes this false until AdjustChecksums runs again.
        /// </summary>
        public bool ValidCrc { get { return Crc16 == Bytes.Crc16(ToBytes(), 0, DATA_LENGTH - 2); } }

        /// <summary>
        /// Depends on the numeric order of SmpUnitType: any unit system whose value is above
        /// UNIT_INTERN counts as integer units. That switches CurrentUnit and TimeUnit to their
        /// integer forms.
        /// </summary>
        public bool IntegerUnits { get { return (this.Device.UnitSystem > SmpUnitType.UNIT_INTERN); } }

        /// <summary>
        /// Localized length, angle or rotation unit for the current unit system.
        /// GenerateParameterList attaches it to positions, distances, offsets and tow error.
        /// </summary>
        public string RangeUnit
        {
            get
            {
                switch (this.Device.UnitSystem)
                {
                    case SmpUnitType.UNIT_MM:
                        return Localizer.GetString(SmpUnitCode.MilliMetre);
                    case SmpUnitType.UNIT_M:
                        return Localizer.GetString(SmpUnitCode.Metre);
                    case SmpUnitType.UNIT_INCH:
                        return Localizer.GetString(SmpUnitCode.Inch);
                    case SmpUnitType.UNIT_RAD:
                        return Localizer.GetString(SmpUnitCode.Rad);
                    case SmpUnitType.UNIT_GRAD:
                        return Localizer.GetString(SmpUnitCode.Degree);
                    case SmpUnitType.UNIT_INTERN:
                        return Localizer.GetString(SmpUnitCode.Rotation);
                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroMetre);
                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroDegree);
                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroInch);
                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MilliDegree);
                    // A unit system not listed here yields an empty unit string rather than an
                    // error. The velocity, acceleration and jerk properties below behave the same
                    // way.
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same case list as RangeUnit, one time derivative higher. Used for the maximum and
        /// reference velocity entries.
        /// </summary>
        public string VelocityUnit
        {
            get
            {
                switch (this.Device.UnitSystem)
                {
                    case SmpUnitType.UNIT_MM:
                        return Localizer.GetString(SmpUnitCode.MilliMetrePerSecond);
                    case SmpUnitType.UNIT_M:
                        return Localizer.GetString(SmpUnitCode.MetrePerSecond);
                    case SmpUnitType.UNIT_INCH:
                        return Localizer.GetString(SmpUnitCode.InchPerSecond);
                    case SmpUnitType.UNIT_RAD:
                        return Localizer.GetString(SmpUnitCode.RadPerSecond);
                    case SmpUnitType.UNIT_GRAD:
                        return Localizer.GetString(SmpUnitCode.DegreePerSecond);
                    case SmpUnitType.UNIT_INTERN:
                        return Localizer.GetString(SmpUnitCode.RotationPerSecond);
                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroMetrePerSecond);
                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroDegreePerSecond);
                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroInchPerSecond);
                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MilliDegreePerSecond);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Second time derivative of the range unit. Used for the maximum and reference
        /// acceleration entries.
        /// </summary>
        public string AccelerationUnit
        {
            get
            {
                switch (this.Device.UnitSystem)
                {
                    case SmpUnitType.UNIT_MM:
                        return Localizer.GetString(SmpUnitCode.MilliMetrePerSecond2);
                    case SmpUnitType.UNIT_M:
                        return Localizer.GetString(SmpUnitCode.MetrePerSecond2);
                    case SmpUnitType.UNIT_INCH:
                        return Localizer.GetString(SmpUnitCode.InchPerSecond2);
                    case SmpUnitType.UNIT_RAD:
                        return Localizer.GetString(SmpUnitCode.RadPerSecond2);
                    case SmpUnitType.UNIT_GRAD:
                        return Localizer.GetString(SmpUnitCode.DegreePerSecond2);
                    case SmpUnitType.UNIT_INTERN:
                        return Localizer.GetString(SmpUnitCode.RotationPerSecond2);
                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroMetrePerSecond2);
                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroDegreePerSecond2);
                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroInchPerSecond2);
                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MilliDegreePerSecond2);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Third time derivative of the range unit. GenerateParameterList only uses it when the
        /// position ramp type is RAMP_JERK.
        /// </summary>
        public string JerkUnit
        {
            get
            {
                switch (this.Device.UnitSystem)
                {
                    case SmpUnitType.UNIT_MM:
                        return Localizer.GetString(SmpUnitCode.MilliMetrePerSecond3);
                    case SmpUnitType.UNIT_M:
                        return Localizer.GetString(SmpUnitCode.MetrePerSecond3);
                    case SmpUnitType.UNIT_INCH:
                        return Localizer.GetString(SmpUnitCode.InchPerSecond3);
                    case SmpUnitType.UNIT_RAD:
                        return Localizer.GetString(SmpUnitCode.RadPerSecond3);
                    case SmpUnitType.UNIT_GRAD:
                        return Localizer.GetString(SmpUnitCode.DegreePerSecond3);
                    case SmpUnitType.UNIT_INTERN:
                        return Localizer.GetString(SmpUnitCode.RotationPerSecond3);
                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroMetrePerSecond3);
                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroDegreePerSecond3);
                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MicroInchPerSecond3);
                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Localizer.GetString(SmpUnitCode.MilliDegreePerSecond3);
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Unlike the unit properties above, current has only two forms: the AmprePerMeasurement
        /// code for integer unit systems and amperes for all others.
        /// </summary>
        public string CurrentUnit { get { return Localizer.GetString((IntegerUnits ? SmpUnitCode.AmprePerMeasurement : SmpUnitCode.Ampere)); } }

        /// <summary>
        /// Time values are in control cycles for integer unit systems and in seconds otherwise.
        /// Used for the reference timeout and the brake timeout.
        /// </summary>
        public string TimeUnit { get { return Localizer.GetString((IntegerUnits ? SmpUnitCode.CtrlCycles : SmpUnitCode.Second)); } }

        /// <summary>
        /// Unmarshals the struct from the bytes of data starting at offset. No checksum is checked
        /// here, so callers that need validation test ValidCrc afterwards.
        /// </summary>
        public static PtaConfiguration Create(byte[] data, int offset)
        {
            return (PtaConfiguration)Bytes.ToStructure(data, offset, typeof(PtaConfiguration));
        }

        /// <summary>
        /// Reads the record from the start of the array.
        /// </summary>
        public static PtaConfiguration Create(byte[] data)
        {
            return Create(data, 0);
        }

        /// <summary>
        /// Reads up to DATA_LENGTH bytes from the stream's current position. BinaryReader.ReadBytes
        /// returns fewer bytes if the stream ends first, and the result goes straight to
        /// Create(byte[]).
        /// </summary>
        public static PtaConfiguration Create(Stream stream)
        {
            return Create(new BinaryReader(stream).ReadBytes(DATA_LENGTH));
        }

        /// <summary>
        /// Marshals the current field values into a new byte array; ValidCrc and AdjustChecksums
        /// compute their checksums over this image.
        /// </summary>
        public byte[] ToBytes()
        {
            return Bytes.FromStructure(this);
        }

        /// <summary>
        /// Recomputes both checksums for the given firmware number. Fields are zeroed only in a
        /// copy used for DataCrc16, so the instance keeps all its values. Each block below tests
        /// the firmware number against its own ranges, independently of the others, to decide which
        /// fields to leave out.
        /// </summary>
        public void AdjustChecksums(ushort firmware)
        {
            // Struct assignment copies the record, so every change below applies to config only.
            PtaConfiguration config = this;

            // Example: firmware 120 lands here and clears five controller terms. Firmware 131
            // takes the next branch and clears four of them, keeping TnPos. Firmware 200 reaches
            // the else branch.
            if ((firmware >= 100 && firmware <= 124) || (firmware >= 900 && firmware <= 927))
            {
                config.Device.Controller.TdCurrent = 0;
                config.Device.Controller.KcCurrent = 0;
                config.Device.Controller.TdSpeed = 0;
                config.Device.Controller.KcSpeed = 0;
                config.Device.Controller.TnPos = 0;
            }
            else if ((firmware >= 130 && firmware <= 131) || (firmware >= 930 && firmware <= 932))
            {
                config.Device.Controller.TdCurrent = 0;
                config.Device.Controller.KcCurrent = 0;
                config.Device.Controller.TdSpeed = 0;
                config.Device.Controller.KcSpeed = 0;
            }
            else
            {
                // Only firmware numbers outside both earlier ranges clear PosSystem.Dummy. The
                // first two branches leave it as read, so it counts toward DataCrc16 for them.
                config.PosSystem.Dummy = false;
            }

            // Example: firmware 150 or 952 falls in this range, so ReferenceWithIndex and
            // CommutationMode are left out of DataCrc16. Firmware 151 keeps them.
            if ((firmware >= 100 && firmware <= 150) || (firmware >= 900 && firmware <= 952))
            {
                config.PosSystem.ReferenceWithIndex = false;
                config.PosSystem.CommutationMode = 0;
            }

            // These fields are cleared for every firmware number, so serial numbers, Id, Group,
            // phase and reference offsets and the per-section Crc and Dummy fields never affect
            // DataCrc16.
            config.Motor.Dummy = 0;
            config.Motor.Crc = 0;
            config.Brake.Dummy = 0;
            config.Brake.Crc = 0;
            config.PosSystem.Offset = 0;
            config.PosSystem.AdcOffset = 0;
            config.PosSystem.RefOffset = 0;
            config.PosSystem.IndexRefSwitchDist = 0;
            config.PosSystem.Dummy2 = 0;
            config.Device.Reference.DistFromIndex = 0;
            config.Device.Reference.Offset = 0;
            config.Device.Controller.PosSystemSerNo = 0;
            config.Device.Controller.BrakeSerNo = 0;
            config.Device.Controller.DeviceSerNo = 0;
            config.Device.Controller.MotorSerNo = 0;
            config.Device.Controller.GearSerNo = 0;
            config.Device.EepromVersion = 0;
            config.Device.Id = 0;
            config.Device.Group = 0;
            config.Device.OffsetPhaseA = 0;
            config.Device.OffsetPhaseB = 0;

            // Example: firmware 131 clears the position TD and KC terms and KpFeedForward, while
            // firmware 132 keeps them in the checksum.
            if ((firmware >= 100 && firmware <= 131) || (firmware >= 900 && firmware <= 932))
            {
                config.Extended.TdPos = 0;
                config.Extended.KcPos = 0;
                config.Extended.KpFeedForward = 0;
            }

            // The upper bounds here (141 and 940) differ from the blocks above, so each field
            // group has its own firmware cutoff.
            if ((firmware >= 100 && firmware <= 141) || (firmware >= 900 && firmware <= 940))
            {
                config.Extended.OvershootDeltaPos = 0;
                config.Extended.MaxMeasureCurrent = 0;
            }

            // Unlike the other checks, this one has no 900-series range. Firmware 920 keeps
            // KsFeedForward in DataCrc16, while firmware 120 clears it.
            if ((firmware >= 100 && firmware <= 150))
            {
                config.Extended.KsFeedForward = 0;
            }

            // High, Low and all master-slave motor fields are cleared for every firmware number.
            config.Extended.High = 0;
            config.Extended.Low = 0;
            config.Extended.MasterSlaveMotor.SingleBit = 0;
            config.Extended.MasterSlaveMotor.MultiBit = 0;
            config.Extended.MasterSlaveMotor.Ratio = 0;
            config.Extended.MasterSlaveMotor.Mode = 0;
            config.Extended.MasterSlaveMotor.Dummy = 0;

            // Marshals the zeroed copy. DataCrc16 spans all but the last four bytes of it, so the
            // copy's own checksum fields do not feed into it.
            byte[] dataBytes = config.ToBytes();
            this.DataCrc16 = Bytes.Crc16(dataBytes, 0, DATA_LENGTH - 4);
            // Marshals this instance, not the copy, after the new DataCrc16 is stored, so both the
            // new DataCrc16 and the real field values feed into Crc16. If these two lines were
            // swapped, Crc16 would cover the old DataCrc16 and ValidCrc would not match.
            this.Crc16 = Bytes.Crc16(this.ToBytes(), 0, DATA_LENGTH - 2);
        }

        /// <summary>
        /// Builds the display list of settings. Each entry carries a parameter id, the value as
        /// text, a unit string, the user level it belongs to and a group. Entries are added group
        /// by group in a fixed order, and several appear only when the configuration makes them
        /// relevant.
        /// </summary>
        public PtaConfigurationSingleSetting[] GenerateParameterList()
        {
            var list = new System.Collections.Generic.List<PtaConfigurationSingleSetting>();

            // Values are read from this instance, so fields that AdjustChecksums zeroes for its
            // checksum still show their stored values here.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SerialDevice, this.Device.Controller.DeviceSerNo.ToString(),
                string.Empty,
                SmpUserType.USER_ROOT, SmpLegacyGroup.Device));

            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.UnitSystem, Localizer.GetString(this.Device.UnitSystem), string.Empty, SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Communication, Localizer.GetString(this.Device.CommMode), string.Empty, SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Id, this.Device.Id.ToString(), string.Empty, SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.ModuleGroup, this.Device.Group.ToString(), string.Empty, SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));

            // A stored baud value of 11520 is listed as 115200; every other value is listed as
            // stored.
            int baud = this.Device.Rs232Baud == 11520 ? 115200 : this.Device.Rs232Baud;

            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Baud, baud.ToString(), Localizer.GetString(SmpUnitCode.Baud), SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CanBaud, this.Device.CanBaud.ToString(), Localizer.GetString(SmpUnitCode.KiloBit), SmpUserType.USER_DEFAULT, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.ProgramStartFromEEPROM, Localizer.GetBooleanString(this.Device.StartFromEeprom), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.InvertMotor, Localizer.GetBooleanString(this.Device.InvertMotorDir), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.InvertPosSystem, Localizer.GetBooleanString(this.Device.InvertPosSystem), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosRampType, Localizer.GetString(this.Device.PosRampType), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Endless, Localizer.GetBooleanString(this.Device.Endless), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.DigitalInUsage, Localizer.GetString(this.Device.DigitalInUsage), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.DigitalOutUsage, Localizer.GetString(this.Device.DigitalOutUsage), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            // When Endless is set, the MinPosition and MaxPosition entries are skipped.
            if (!this.Device.Endless)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MinPosition, this.Device.MinPos.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxPosition, this.Device.MaxPos.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TowError, this.Device.TowError.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Device));
            // Temperatures use a different number format from the position-type values above.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MinTemperature, this.Device.MinTemp.ToString(S.A.cd(2054005178)), Localizer.GetString(SmpUnitCode.Celsius), SmpUserType.USER_ADVANCED, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxTemperature, this.Device.MaxTemp.ToString(S.A.cd(2054005178)), Localizer.GetString(SmpUnitCode.Celsius), SmpUserType.USER_ADVANCED, SmpLegacyGroup.Device));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TypeReference, Localizer.GetString(this.Device.Reference.Type), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.UseIndex, Localizer.GetBooleanString(this.PosSystem.ReferenceWithIndex), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            // The distance from the index is listed only for the two index encoder types.
            if (this.PosSystem.Type == SmpPosType.POS_ENCODER_INDEX || this.PosSystem.Type == SmpPosType.POS_ENCODER_DIFF_INDEX)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.DistanceFromIndex, this.Device.Reference.DistFromIndex.ToString(), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Referencing));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MoveZeroAfterReferenced, Localizer.GetBooleanString(this.Device.MoveZeroAfterReferencing), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.ReferenceCurrent, this.Device.Reference.Current.ToString(), Localizer.GetString(SmpUnitCode.Percent), SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            // Reference velocity and acceleration are listed when MoveZeroAfterReferencing is on,
            // or when the reference type is none of the four current-based types. Example:
            // REF_CURRENT_LEFT with MoveZeroAfterReferencing off omits both entries.
            if (this.Device.MoveZeroAfterReferencing || (this.Device.Reference.Type != SmpReferenceType.REF_CURRENT_LEFT && this.Device.Reference.Type != SmpReferenceType.REF_CURRENT_RIGHT && this.Device.Reference.Type != SmpReferenceType.REF_CURRENT_LEFT_DIST && this.Device.Reference.Type != SmpReferenceType.REF_CURRENT_RIGHT_DIST))
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.VelocityReference, this.Device.Reference.Vel.ToString(S.A.cd(2054005134)), this.VelocityUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.AccReference, this.Device.Reference.Acc.ToString(S.A.cd(2054005134)), this.AccelerationUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.OffsetReference, this.Device.Reference.Offset.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TimeoutReference, this.Device.Reference.Timeout.ToString(S.A.cd(2054005134)), this.TimeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Referencing));
            // Uses the same four encoder types as the ticks check below, so resolver and SSI
            // systems get no MaxDistRefSwitch entry.
            if (this.PosSystem.Type == SmpPosType.POS_ENCODER || this.PosSystem.Type == SmpPosType.POS_ENCODER_INDEX || this.PosSystem.Type == SmpPosType.POS_ENCODER_DIFF || this.PosSystem.Type == SmpPosType.POS_ENCODER_DIFF_INDEX)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxDistRefSwitch, this.PosSystem.IndexRefSwitchDist.ToString(), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Referencing));
            }
            // Each group's serial number entry is at the root user level, as in the device, motor,
            // gear and brake groups.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SerialPosSystem, this.Device.Controller.PosSystemSerNo.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Positioning));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemType, Localizer.GetString(this.PosSystem.Type), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemMount, Localizer.GetString(this.PosSystem.Mount), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            // Param1 and Param2 are listed differently per position system type: ticks for
            // encoders, frequency and amplitude for a resolver, single and multi bit counts for
            // SSI. Any other type lists neither.
            if (this.PosSystem.Type == SmpPosType.POS_ENCODER || this.PosSystem.Type == SmpPosType.POS_ENCODER_INDEX || this.PosSystem.Type == SmpPosType.POS_ENCODER_DIFF || this.PosSystem.Type == SmpPosType.POS_ENCODER_DIFF_INDEX)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemTicks, this.PosSystem.Param1.ToString(), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            }
            else
                if (this.PosSystem.Type == SmpPosType.POS_RESOLVER)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemResFreq, this.PosSystem.Param1.ToString(), Localizer.GetString(SmpUnitCode.KiloHertz), SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemResAmpl, this.PosSystem.Param2.ToString(), Localizer.GetString(SmpUnitCode.Percent), SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            }
            else
                if (this.PosSystem.Type == SmpPosType.POS_SSI)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemSingleBit, this.PosSystem.Param1.ToString(), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemMultiBit, this.PosSystem.Param2.ToString(), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemOffset, this.PosSystem.Offset.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Positioning));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemMotionThreshold, this.Device.Controller.SpeedWindow.ToString(S.A.cd(2054005178)), Localizer.GetString(SmpUnitCode.Percent), SmpUserType.USER_PROFI, SmpLegacyGroup.Positioning));
            // The ADC offset is listed only for resolver systems, at the special user level.
            if (this.PosSystem.Type == SmpPosType.POS_RESOLVER)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PosSystemADCOffset, this.PosSystem.AdcOffset.ToString(), string.Empty, SmpUserType.USER_SPECIAL, SmpLegacyGroup.Positioning));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SerialMotor, this.Device.Controller.MotorSerNo.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Voltage, this.Motor.Voltage.ToString(), Localizer.GetString(SmpUnitCode.Volt), SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TypeMotor, Localizer.GetString(this.Motor.Design), string.Empty, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.I2T, this.Motor.I2t.ToString(), Localizer.GetString(SmpUnitCode.Percent), SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxCur, this.Motor.MaxCur.ToString(S.A.cd(2054005134)), this.CurrentUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.NomCur, this.Motor.NomCur.ToString(S.A.cd(2054005134)), this.CurrentUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxVel, this.Motor.MaxVel.ToString(S.A.cd(2054005134)), this.VelocityUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxAcc, this.Motor.MaxAcc.ToString(S.A.cd(2054005134)), this.AccelerationUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            // MaxJerk appears only with the jerk ramp type, matching where JerkUnit is used.
            if (this.Device.PosRampType == SmpRampModeType.RAMP_JERK)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxJerk, this.Motor.MaxJerk.ToString(S.A.cd(2054005134)), this.JerkUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Motor));
            }
            // Pole pairs are omitted for linear motors.
            if (this.Motor.Design != SmpMotorType.LINEAR)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PolePairs, this.Motor.PolePairs.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.FerruleResistor, this.Motor.FerruleResistor.ToString(S.A.cd(2054005134)), Localizer.GetString(SmpUnitCode.Ohm), SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Inductance, this.Motor.Inductance.ToString(S.A.cd(2054005134)), Localizer.GetString(SmpUnitCode.MilliHenry), SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MotorConst, this.Device.Controller.MotorConstant.ToString(S.A.cd(2054005134)), Localizer.GetString(SmpUnitCode.NewtonMetrePerAmpere), SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CommutationTable, this.Motor.CommutationTable.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Motor));
            // The formatted value is wrapped in a second format string before it is stored, unlike
            // the other numeric entries.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxMeasureCurrent, string.Format(S.A.cd(2054005152), this.Extended.MaxMeasureCurrent.ToString(S.A.cd(2054005134))), this.CurrentUnit, SmpUserType.USER_SPECIAL, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.ADCoffsetPhase_A, this.Device.OffsetPhaseA.ToString(), string.Empty, SmpUserType.USER_SPECIAL, SmpLegacyGroup.Motor));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.ADCoffsetPhase_B, this.Device.OffsetPhaseB.ToString(), string.Empty, SmpUserType.USER_SPECIAL, SmpLegacyGroup.Motor));
            // Controller gains follow. The TD and KC terms for current and speed, and the position
            // TN, sit at the root level; these are the controller fields AdjustChecksums clears
            // for its lower firmware ranges.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CurrentKR, this.Device.Controller.KrCurrent.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CurrentTN, this.Device.Controller.TnCurrent.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CurrentTD, this.Device.Controller.TdCurrent.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.CurrentKC, this.Device.Controller.KcCurrent.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SpeedKR, this.Device.Controller.KrSpeed.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SpeedTN, this.Device.Controller.TnSpeed.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SpeedTD, this.Device.Controller.TdSpeed.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SpeedKC, this.Device.Controller.KcSpeed.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PositionKR, this.Device.Controller.KrPos.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PositionTN, this.Device.Controller.TnPos.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            // Position TD and KC and both feed-forward terms come from the Extended section rather
            // than Device.Controller.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PositionTD, this.Extended.TdPos.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.PositionKC, this.Extended.KcPos.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.FeedForwardSpeed, this.Extended.KpFeedForward.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.FeedForwardCurrent, this.Extended.KsFeedForward.ToString(S.A.cd(2054005134)), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.DeltaPosition, this.Device.Controller.DeltaPos.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.MaxOvershoot, this.Extended.OvershootDeltaPos.ToString(S.A.cd(2054005134)), this.RangeUnit, SmpUserType.USER_ADVANCED, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Structure, Localizer.GetString(this.Device.ControlerStructure), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Controller));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SerialGear, this.Device.Controller.GearSerNo.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Gear));
            // Gear ratios use their own number format, different from the other decimal values.
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Ratio0, this.Gear.Ratio.ToString(S.A.cd(2054004822)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Gear));


            // A second gear ratio is listed only for the MOUNT_MIDDLE_SIDE and MOUNT_POWER_BALL
            // mounts.
            if (this.PosSystem.Mount == SmpPosMount.MOUNT_MIDDLE_SIDE || this.PosSystem.Mount == SmpPosMount.MOUNT_POWER_BALL)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.Ratio1, this.Gear.Ratio1.ToString(S.A.cd(2054004822)), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Gear));
            }
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.SerialBrake, this.Device.Controller.BrakeSerNo.ToString(), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Brake));
            list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TypeBrake, Localizer.GetString(this.Brake.Type), string.Empty, SmpUserType.USER_ROOT, SmpLegacyGroup.Brake));
            // With BRAKE_NONE, only the brake serial number and type are listed; usage and timeout
            // are skipped.
            if (this.Brake.Type != SmpBrakeType.BRAKE_NONE)
            {
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.UsageBrake, Localizer.GetString(this.Brake.Usage), string.Empty, SmpUserType.USER_PROFI, SmpLegacyGroup.Brake));
                list.Add(new PtaConfigurationSingleSetting(SmpLegacyParameter.TimeoutBrake, this.Brake.BrakeTimeout.ToString(S.A.cd(2054005134)), this.TimeUnit, SmpUserType.USER_PROFI, SmpLegacyGroup.Brake));
            }

            // Returns a new array on each call, so changes a caller makes to it do not affect
            // later calls.
            return list.ToArray();
        }
    }
}
