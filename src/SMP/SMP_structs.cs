/*
 * Value types for the device parameter blocks, several of which pack bit-fields into a private
 * Flags word reached only through properties. Each setter masks the incoming value to its field
 * width and clears only that field's bits before or-ing it in, so setting one property leaves the
 * others unchanged. The remaining public fields are plain numbers, serial numbers or nested
 * blocks. PtaConfigurationSingleSetting holds one parameter in text form with its unit, user level
 * and group.
 */
using System;

namespace Selvinex.SMP
{
    #region Parameter Definitions

    /// <summary>
    /// Flags layout: bits 0–4 unit system, 5–9 comm mode, 10 invert motor dir, 11 invert position
    /// system, 12–14 position ramp, 15 start from EEPROM, 16 endless, 17 move to zero after
    /// referencing, 18–20 controller structure, 21–23 digital in, 24–26 digital out, 27–29 analog
    /// out, 30–31 internal in; all 32 bits are used.
    /// </summary>
    internal struct PtaConfigurationDeviceSettings
    {
        public SmpUnitType UnitSystem
        {
            get
            {
                return (SmpUnitType)(Flags & 0x0000001f);
            }
            set
            {
                // Only the low five bits of the value are kept, so setting 0x25 stores 0x05 and
                // bits 5–31 stay as they were.
                Flags = (Flags & 0xffffffe0) | (((uint)value) & 0x0000001f);
            }
        }
        public SmpCommModeType CommMode
        {
            get
            {
                return (SmpCommModeType)((Flags & 0x000003e0) >> 5);
            }
            set
            {
                // The five-bit value is shifted into bits 5–9, e.g. 3 becomes 0x60; 0xfffffc1f
                // clears exactly those bits first.
                Flags = (Flags & 0xfffffc1f) | ((((uint)value) & 0x0000001f) << 5);
            }
        }
        public bool InvertMotorDir
        {
            get
            {
                return (Flags & (1 << 10)) != 0;
            }
            set
            {
                // The shifted constant is an int, so it is cast to uint before ~ to clear just bit
                // 10 without touching the rest.
                Flags = value ? (Flags | (1 << 10)) : (Flags & ~(uint)(1 << 10));
            }
        }
        public bool InvertPosSystem
        {
            get
            {
                return (Flags & (1 << 11)) != 0;
            }
            set
            {
                Flags = value ? (Flags | (1 << 11)) : (Flags & ~(uint)(1 << 11));
            }
        }
        public SmpRampModeType PosRampType
        {
            get
            {
                return (SmpRampModeType)((Flags & 0x00007000) >> 12);
            }
            set
            {
                // Three-bit field in bits 12–14; a value of 9 keeps only 1.
                Flags = (Flags & 0xffff8fff) | ((((uint)value) & 0x00000007) << 12);
            }
        }
        public bool StartFromEeprom
        {
            get
            {
                return (Flags & (1 << 15)) != 0;
            }
            set
            {
                Flags = value ? (Flags | (1 << 15)) : (Flags & ~(uint)(1 << 15));
            }
        }
        public bool Endless
        {
            get
            {
                return (Flags & (1 << 16)) != 0;
            }
            set
            {
                Flags = value ? (Flags | (1 << 16)) : (Flags & ~(uint)(1 << 16));
            }
        }
        public bool MoveZeroAfterReferencing
        {
            get
            {
                return (Flags & (1 << 17)) != 0;
            }
            set
            {
                Flags = value ? (Flags | (1 << 17)) : (Flags & ~(uint)(1 << 17));
            }
        }
        public SmpControllerType ControlerStructure
        {
            get
            {
                return (SmpControllerType)((Flags & 0x001c0000) >> 18);
            }
            set
            {
                Flags = (Flags & 0xffe3ffff) | ((((uint)value) & 0x00000007) << 18);
            }
        }
        public SmpDigitalInType DigitalInUsage
        {
            get
            {
                return (SmpDigitalInType)((Flags & 0x00e00000) >> 21);
            }
            set
            {
                Flags = (Flags & 0xff1fffff) | ((((uint)value) & 0x00000007) << 21);
            }
        }
        public SmpDigitalOutType DigitalOutUsage
        {
            get
            {
                return (SmpDigitalOutType)((Flags & 0x07000000) >> 24);
            }
            set
            {
                Flags = (Flags & 0xf8ffffff) | ((((uint)value) & 0x00000007) << 24);
            }
        }
        public SmpAnalogOutType AnalogOutUsage
        {
            get
            {
                return (SmpAnalogOutType)((Flags & 0x38000000) >> 27);
            }
            set
            {
                // ~0x38000000 equals the 0xc7ffffff mask, the same style as the other three-bit
                // fields.
                Flags = (Flags & ~(uint)0x38000000) | ((((uint)value) & 0x00000007) << 27);
            }
        }
        public SmpInternalInUsage InternalInUsage
        {
            get
            {
                return (SmpInternalInUsage)((Flags & 0xc0000000) >> 30);
            }
            set
            {
                // Two-bit field in the top bits 30–31; the final mask keeps the shifted value
                // inside those bits.
                Flags = (Flags & 0x3fffffff) | (((((uint)value) & 0x00000003) << 30) & 0xc0000000);
            }
        }

        /// <summary>
        /// Reached only through the properties above, which define its bit layout.
        /// </summary>
        private uint Flags;
        public PtaConfigurationControllerSettings Controller;
        public PtaConfigurationReferenceSettings Reference;
        public UInt16 EepromVersion;
        public byte Id;
        public byte Group;
        public UInt16 Rs232Baud;
        public UInt16 CanBaud;
        public float MinPos;
        public float MaxPos;
        public float TowError;
        public UInt16 OffsetPhaseA;
        public UInt16 OffsetPhaseB;
        public float MinTemp;
        public float MaxTemp;
    }

    /// <summary>
    /// High reads bits 0–15 of Flags and Low reads bits 16–31; each setter replaces only its own
    /// half.
    /// </summary>
    internal struct PtaConfigurationExtendedSettings
    {
        public UInt16 High
        {
            get
            {
                return (UInt16)Flags;
            }
            set
            {
                Flags = (Flags & 0xffff0000) | (uint)value;
            }
        }
        public UInt16 Low
        {
            get
            {
                return (UInt16)(Flags >> 16);
            }
            set
            {
                Flags = (Flags & 0x0000ffff) | ((uint)value << 16);
            }
        }
        private uint Flags;
        public float TdPos;
        public float KcPos;
        public float KpFeedForward;
        public float OvershootDeltaPos;
        public float MaxMeasureCurrent;
        public PtaConfigurationMasterSlaveMotorSettings MasterSlaveMotor;
        public float KsFeedForward;
    }

    /// <summary>
    /// Flags holds Design in the low byte and I2t in the high byte.
    /// </summary>
    internal struct PtaConfigurationMotorSettings
    {
        public SmpMotorType Design
        {
            get
            {
                return (SmpMotorType)(Flags & 0x00ff);
            }
            set
            {
                // Casting to byte keeps only the low eight bits of the enum value, so the high
                // byte (I2t) is preserved.
                Flags = (UInt16)((Flags & 0xff00) | (byte)value);
            }
        }
        public byte I2t
        {
            get
            {
                return (byte)(Flags >> 8);
            }
            set
            {
                // The shift happens in int and the result is cast back to UInt16, so I2t fills the
                // whole upper byte.
                Flags = (UInt16)((Flags & 0x00ff) | (value << 8));
            }
        }

        public UInt16 Dummy;
        public UInt16 Voltage;
        private UInt16 Flags;
        public UInt16 PolePairs;
        public float FerruleResistor;
        public float Inductance;
        public float MaxCur;
        public float NomCur;
        public float MaxVel;
        public float MaxAcc;
        public float MaxJerk;
        public UInt16 CommutationTable;
        public UInt16 Crc;
    }

    /// <summary>
    /// Flags layout: bits 0–7 type, 8–10 mount, 11 reference with index, 12–14 commutation mode, 15
    /// the Dummy flag.
    /// </summary>
    internal struct PtaConfigurationPosSystemSettings
    {
        public SmpPosType Type
        {
            get
            {
                return (SmpPosType)(Flags & 0x00ff);
            }
            set
            {
                Flags = (UInt16)((Flags & 0xff00) | (byte)value);
            }
        }
        public SmpPosMount Mount
        {
            get
            {
                return (SmpPosMount)((Flags & 0x0700) >> 8);
            }
            set
            {
                Flags = (UInt16)((Flags & 0xf8ff) | (((int)value & 0x07) << 8));
            }
        }
        public bool ReferenceWithIndex
        {
            get
            {
                return (Flags & (1 << 11)) != 0;
            }
            set
            {
                // ~ on the UInt16 yields an int with all other bits set, so the and clears only
                // bit 11 before the cast back to UInt16.
                Flags = value ? (UInt16)(Flags | (1 << 11)) : (UInt16)(Flags & ~(UInt16)(1 << 11));
            }
        }
        public byte CommutationMode
        {
            get
            {
                return (byte)((Flags & 0x7000) >> 12);
            }
            set
            {
                // Only three bits are kept, so a value of 8 stores 0 and leaves bit 15 untouched.
                Flags = (UInt16)((Flags & 0x8fff) | ((value & 0x07) << 12));
            }
        }
        public bool Dummy
        {
            get
            {
                return (Flags & (1 << 15)) != 0;
            }
            set
            {
                Flags = value ? (UInt16)(Flags | (1 << 15)) : (UInt16)(Flags & ~(UInt16)(1 << 15));
            }
        }

        public float Offset;
        public Int16 AdcOffset;
        public UInt16 IndexRefSwitchDist;
        public UInt16 Dummy2;
        private UInt16 Flags;
        public UInt16 Param1;
        public UInt16 Param2;
        public float RefOffset;
    }

    /// <summary>
    /// Flags holds Type in the low byte and Current in the high byte, packed like the motor
    /// settings.
    /// </summary>
    internal struct PtaConfigurationReferenceSettings
    {
        public SmpReferenceType Type
        {
            get
            {
                return (SmpReferenceType)(Flags & 0x00ff);
            }
            set
            {
                Flags = (UInt16)((Flags & 0xff00) | (byte)value);
            }
        }
        public byte Current
        {
            get
            {
                return (byte)(Flags >> 8);
            }
            set
            {
                Flags = (UInt16)((Flags & 0x00ff) | (value << 8));
            }
        }

        public float Vel;
        public float Acc;
        public float Offset;
        public float Timeout;
        private UInt16 Flags;
        public UInt16 DistFromIndex;
    }

    /// <summary>
    /// Serial numbers and controller gains of the device settings.
    /// </summary>
    internal struct PtaConfigurationControllerSettings
    {
        public UInt32 DeviceSerNo;
        public UInt32 MotorSerNo;
        public UInt32 GearSerNo;
        public UInt32 BrakeSerNo;
        public UInt32 PosSystemSerNo;
        public float KrCurrent;
        public float TnCurrent;
        public float TdCurrent;
        public float KcCurrent;
        public float KrSpeed;
        public float TnSpeed;
        public float TdSpeed;
        public float KcSpeed;
        public float KrPos;
        public float TnPos;
        public float DeltaPos;
        public float SpeedWindow;
        public float MotorConstant;
    }

    internal struct PtaConfigurationGearSettings
    {
        public float Ratio;
        public float Ratio1;
    }

    internal struct PtaConfigurationBrakeSettings
    {
        public SmpBrakeType Type;
        public SmpBrakeUsageType Usage;
        public float BrakeTimeout;
        public UInt16 Dummy;
        public UInt16 Crc;
    }

    internal struct PtaConfigurationMasterSlaveMotorSettings
    {
        public UInt16 Mode;
        public UInt16 Dummy;
        public float Ratio;
        public UInt16 SingleBit;
        public UInt16 MultiBit;
    }

    #endregion

    /// <summary>
    /// One parameter in display form, with the value and unit as strings plus the user level and
    /// group it belongs to.
    /// </summary>
    internal struct PtaConfigurationSingleSetting
    {
        public SmpLegacyParameter Parameter;
        public string Value;
        public string Unit;
        public SmpUserType User;
        public SmpLegacyGroup Group;

        public PtaConfigurationSingleSetting(SmpLegacyParameter parameter, string value, string unit, SmpUserType user, SmpLegacyGroup group)
        {
            // Assigning a default instance zeroes every field first, which satisfies the struct
            // rule that all fields be assigned before the constructor returns.
            this = new PtaConfigurationSingleSetting();
            Parameter = parameter;
            Value = value;
            Unit = unit;
            User = user;
            Group = group;
        }
    }
}
