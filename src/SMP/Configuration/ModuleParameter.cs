using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Selvinex.Common;

namespace Selvinex.SMP.Configuration
{
    #region ModuleParameter

    /// <summary>
    /// Represents an SMP module parameter and its corresponding value.
    /// </summary>
    /// <remarks>
    /// <para>
    /// SMP modules provide a wide range of adjustable parameters which are represented through the
    /// <see cref="ModuleParameter"/> class. Once a <see cref="ModuleParameter"/> object has been
    /// created it is possible to access a broad set of information about the parameter. This
    /// stored information is static and, of course depending on the actual module which is
    /// connected, may be in a wide range of variations. 
    /// </para>
    /// <para>
    /// <see cref="ModuleParameter"/> objects are normally not created stand-alone but are
    /// provided through a <see cref="ModuleConfiguration"/> object. This object is the
    /// corresponding \SMP\ module representation where all its underlying parameters are stored.
    /// </para>
    /// </remarks>
    internal partial class ModuleParameter
    {
        #region Fields
        // Storage for later changes to the parameter
        private byte[] snapshot;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the corresponding parameter descriptor.
        /// </summary>
        /// <value>
        /// The <see cref="ParameterDescriptor"/> object, this parameter is attached to.
        /// </value>
        public ParameterDescriptor Descriptor { get; private set; }

        /// <summary>
        /// Gets or sets the corresponding module configuration.
        /// </summary>
        /// <value>
        /// The <see cref="ModuleConfiguration"/> object, this parameter is attached to.
        /// </value>
        public ModuleConfiguration Configuration { get; private set; }

        /// <summary>
        /// Gets or sets the data content of this parameter.
        /// </summary>
        /// <value>
        /// An array of <see cref="System.Byte"/> which represents the current value of
        /// this parameter in a serial, binary form.
        /// </value>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets the user context of this parameter where an object can be attached to this
        /// parameter.
        /// </summary>
        /// <value>
        /// The user's <see cref="System.Object"/>.
        /// </value>
        public object Tag { get; set; }

        /// <summary>
        /// Gets a value indicating the validity of this parameter and its reason.
        /// </summary>
        /// <value>
        /// A <see cref="ModuleParameterValidity"/> member which represents the current validity
        /// state and its possible reason.
        /// </value>
        public ModuleParameterValidity Validity
        {
            get { return GetValidity(); }
        }
        
        /// <summary>
        /// Gets a value indicating whether this parameter is considered valid.
        /// </summary>
        /// <value>
        /// <c>True</c> if the parameter is valids; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get { return this.Validity == ModuleParameterValidity.Ok; }
        }

        /// <summary>
        /// Gets a <see cref="System.String"/> which represent the appropriate formatted unit of
        /// this parameter.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> which represents the unit of this parameter.
        /// </value>
        public string Unit
        {
            get { return GetUnit(); }
        }
        
        /// <summary>
        /// Gets a value indicating whether this parameter may be considered as unused or currently
        /// irrelevant, even if its current validity is <see
        /// cref="ModuleParameterValidity.Ok"/>.
        /// </summary>
        public bool IsIrrelevant
        {
            get {
                return this.Configuration != null && Descriptor.Irrelevance.Length > 0 &&
                    Descriptor.Irrelevance.All(
                        delegate(NumericalCondition i) 
                        {
                            ModuleParameter parameter;
                            return this.Configuration.TryGetParameterByCode(
                                (SmpAdiParamCode) i.Reference, out parameter) &&
                                parameter.IsNumeric && parameter.IsValid &&
                                i.Match(parameter.NumericValue);
                        });
            }
        }

        /// <summary>
        /// Gets a value indicating whether this parameter has a numeric character.
        /// </summary>
        /// <value>
        /// <c>True</c> if the represented value consists of numbers; otherwise, <c>false</c>.
        /// </value>
        public bool IsNumeric
        {
            get { return (Descriptor.Type != SmpDataType.DT_STRING) &&
                (Descriptor.Type != SmpDataType.DT_BINARY) &&
                (Descriptor.Type != SmpDataType.DT_UNKNOWN); }
        }

        /// <summary>
        /// Gets or sets the numeric value of this parameter.
        /// </summary>
        /// <value>
        /// A <see cref="System.Double"/> which represents the current value of this parameter as
        /// user representation.
        /// </value>
        public double NumericValue
        {
            get { return GetNumericValue(); }
            set { SetNumericValue(value); }
        }

        /// <summary>
        /// Gets or sets the text representation of this parameter.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> which represents the current value of this parameter as
        /// user representation.
        /// </value>
        public string TextValue
        {
            get { return this.IsValid ? this.GetTextValue() :
                Localizer.GetString(Validity); }
            set { SetTextValue(value); }
        }

        /// <summary>
        /// Gets a textual representation of this parameter with unit.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> which represents the appropriate formatted value with
        /// connected unit of this parameter.
        /// </value>
        public string TextValueWithUnit
        {
            get { return this.IsValid ?
                Strings.WordSequence(this.GetTextValue(), this.Unit) :
                Localizer.GetString(Validity); }
        }

        /// <summary>
        /// Gets the contextual data type.
        /// </summary>
        /// <value>
        /// The contextual data type.
        /// </value>
        public SmpDataType ContextualDataType
        {
            get
            {
                // DT_VAR32 has no fixed meaning: the same 4 bytes are an Int32 in an integer unit
                // system and a Single otherwise, and without a configuration they are always a
                // Single. Changing the unit system reinterprets stored bytes without converting
                // them.
                return Descriptor.Type != SmpDataType.DT_VAR32 ? Descriptor.Type :
                    this.Configuration != null && this.Configuration.UnitSystem.IsInteger ?
                    SmpDataType.DT_INT32 : SmpDataType.DT_FLOAT;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the data of this instance remains snapshot-alike.
        /// </summary>
        /// <value>
        /// <c>True</c> if the data does not differ from the snapshot; otherwise, <c>false</c>.
        /// </value>
        public bool IsSnapshotAlike
        {
            get
            {
                // Two null arrays count as alike; a null on only one side never does.
                return this.Data == null ? this.snapshot == null :
                    this.Data == null ? false : this.snapshot != null &&
                    Bytes.Identical(this.Data, this.snapshot);
            }
        }

        #endregion
                
        #region Methods

        /// <summary>
        /// Returns a textual representation of this parameter.
        /// </summary>
        /// <returns>
        /// A textual representation of this parameter.
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                "{0}" +   // Parameter code
                "={1}", // Parameter value
                Descriptor, this.IsValid ?
                this.TextValue : Localizer.GetString(Validity));
        }

        /// <summary>
        /// Creates a copy of this module parameter.
        /// </summary>
        /// <returns>
        /// Another instance of <see cref="ModuleParameter"/> referring to equal data.
        /// </returns>
        public ModuleParameter Clone()
        {
            // Only the descriptor, configuration and a copy of Data are carried over; the snapshot
            // and Tag of this instance are not.
            ModuleParameter parameter = new ModuleParameter(Descriptor, this.Configuration);

            if (this.Data != null)
            {
                // The array is copied so that edits to either parameter do not show in the other.
                parameter.Data = (byte[]) this.Data.Clone();
            }

            return parameter;
        }

        /// <summary>
        /// Determines the validity of this parameter.
        /// </summary>
        /// <returns>
        /// A <see cref="ModuleParameterValidity"/> member which represents both validity and
        /// reason.
        /// </returns>
        private ModuleParameterValidity GetValidity()
        {
            // The checks run in this order so that each later step may index Data safely: the
            // length check guarantees Data[0..3] exist before the date and time checks read them,
            // and that BitConverter gets enough bytes in GetNumericValue.
            if (Data == null)
            {
                return ModuleParameterValidity.NoData;
            }
                
            else if (
                (Descriptor.Type == SmpDataType.DT_UINT8 && Data.Length != 1) ||
                (Descriptor.Type == SmpDataType.DT_INT8 && Data.Length != 1) ||
                (Descriptor.Type == SmpDataType.DT_UINT16 && Data.Length != 2) ||
                (Descriptor.Type == SmpDataType.DT_INT16 && Data.Length != 2) ||
                (Descriptor.Type == SmpDataType.DT_UINT32 && Data.Length != 4) ||
                (Descriptor.Type == SmpDataType.DT_INT32 && Data.Length != 4) ||
                (Descriptor.Type == SmpDataType.DT_UINT64 && Data.Length != 8) ||
                (Descriptor.Type == SmpDataType.DT_INT64 && Data.Length != 8) ||
                (Descriptor.Type == SmpDataType.DT_FLOAT && Data.Length != 4) ||
                (Descriptor.Type == SmpDataType.DT_DOUBLE && Data.Length != 8) ||
                (Descriptor.Type == SmpDataType.DT_BOOL && Data.Length != 1) ||
                (Descriptor.Type == SmpDataType.DT_ENUM && Data.Length != 2) ||
                (Descriptor.Type == SmpDataType.DT_VAR32 && Data.Length != 4) )
            {
                return ModuleParameterValidity.WrongLength;
            }

            // A date is packed as century, year in century, month, day in Data[0..3]; for example
            // {20, 24, 3, 15} is year 20 * 100 + 24 = 2024, March 15.
            if (Descriptor.Type == SmpDataType.DT_UINT32 &&
                Descriptor.Format == SmpParamDisplayFormat.Date &&
                !Utils.IsValidDate(Data[0] * 100 + Data[1], Data[2], Data[3]))
            {
                return  ModuleParameterValidity.InvalidValue;
            }

            // A time leaves Data[0] unused and keeps hours, minutes, seconds in Data[1..3]; for
            // example {0, 13, 45, 30} is 13:45:30.
            if (Descriptor.Type == SmpDataType.DT_UINT32 &&
                Descriptor.Format == SmpParamDisplayFormat.Time &&
                !Utils.IsValidTime(Data[1], Data[2], Data[3]))
            {
                return  ModuleParameterValidity.InvalidValue;
            }

            // NumericValue is read only after the length check, because GetNumericValue indexes
            // Data without checking it.
            if (IsNumeric)
            {
                // Get the real value out of the data array
                var value = this.NumericValue;
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    return ModuleParameterValidity.InvalidValue;
                }
                
                // If there is an enumeration dictionary check for the value to fit any given
                // entry. If not, check for an appropriate range value.
                else if (
                    Descriptor.Enumeration.Length > 0 &&
                    !Descriptor.Enumeration.Any(delegate(NamedValue<double> i) {
                        return i.Value == value; }) ||
                    (value < Descriptor.Minimum || value > Descriptor.Maximum))
                {
                    return ModuleParameterValidity.OutOfRange;
                }
            }
            else if (Descriptor.Enumeration.Length > 0)
            {
                return ModuleParameterValidity.OutOfRange;
            }

            // No flaws detected so far.
            return ModuleParameterValidity.Ok;
        }

        /// <summary>
        /// Gets a textual representation of this parameter's unit.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> containing the parameter's unit as appropriate string.
        /// </returns>
        private string GetUnit()
        {
            // Without a configuration or with an invalid unit system the parameter has no unit and
            // an empty string is returned.
            if (this.Configuration != null && this.Configuration.UnitSystem.IsValid)
            {
                // The unit format depends on the unit system, so the same parameter may show
                // different units for integer and floating systems.
                var format = this.Configuration.UnitSystem.IsInteger ?
                    Descriptor.Integer : Descriptor.Floating;
                
                switch (format)
                {
                    case SmpParamUnitFormat.None:
                        break;

                    case SmpParamUnitFormat.Range:
                        return this.Configuration.UnitSystem.RangeUnit;
                    
                    case SmpParamUnitFormat.Velocity:
                        return this.Configuration.UnitSystem.VelocityUnit;

                    case SmpParamUnitFormat.Acceleration:
                        return this.Configuration.UnitSystem.AccelerationUnit;

                    case SmpParamUnitFormat.Jerk:
                        return this.Configuration.UnitSystem.JerkUnit;

                    case SmpParamUnitFormat.Ampere:
                        return Localizer.GetString(SmpUnitCode.Ampere);
                    
                    case SmpParamUnitFormat.MilliAmpere:
                        return Localizer.GetString(SmpUnitCode.MilliAmpere);
                    
                    case SmpParamUnitFormat.MicroAmpere:
                        return Localizer.GetString(SmpUnitCode.MicroAmpere);

                    case SmpParamUnitFormat.Second:
                        return Localizer.GetString(SmpUnitCode.Second);

                    case SmpParamUnitFormat.MilliSecond:
                        return Localizer.GetString(SmpUnitCode.MilliSecond);
                    
                    case SmpParamUnitFormat.MicroSecond:
                        return Localizer.GetString(SmpUnitCode.MicroSecond);

                    case SmpParamUnitFormat.Celsius:
                        return Localizer.GetString(SmpUnitCode.Celsius);

                    case SmpParamUnitFormat.Percent:
                        return Localizer.GetString(SmpUnitCode.Percent);

                    case SmpParamUnitFormat.Volt:
                        return Localizer.GetString(SmpUnitCode.Volt);

                    case SmpParamUnitFormat.MilliVolt:
                        return Localizer.GetString(SmpUnitCode.MilliVolt);

                    case SmpParamUnitFormat.MicroVolt:
                        return Localizer.GetString(SmpUnitCode.MicroVolt);

                    case SmpParamUnitFormat.Ohm:
                        return Localizer.GetString(SmpUnitCode.Ohm);

                    case SmpParamUnitFormat.MilliOhm:
                        return Localizer.GetString(SmpUnitCode.MilliOhm);

                    case SmpParamUnitFormat.MicroOhm:
                        return Localizer.GetString(SmpUnitCode.MicroOhm);

                    case SmpParamUnitFormat.Henry:
                        return Localizer.GetString(SmpUnitCode.Henry);

                    case SmpParamUnitFormat.MilliHenry:
                        return Localizer.GetString(SmpUnitCode.MilliHenry);

                    case SmpParamUnitFormat.MicroHenry:
                        return Localizer.GetString(SmpUnitCode.MicroHenry);

                    case SmpParamUnitFormat.NewtonMetrePerAmpere:
                        return Localizer.GetString(SmpUnitCode.NewtonMetrePerAmpere);
                    
                    case SmpParamUnitFormat.MilliNewtonMetrePerAmpere:
                        return Localizer.GetString(SmpUnitCode.MilliNewtonMetrePerAmpere);
                    
                    case SmpParamUnitFormat.MicroNewtonMetrePerAmpere:
                        return Localizer.GetString(SmpUnitCode.MicroNewtonMetrePerAmpere);

                    case SmpParamUnitFormat.Hertz:
                        return Localizer.GetString(SmpUnitCode.Hertz);
                        
                    case SmpParamUnitFormat.KiloHertz:
                        return Localizer.GetString(SmpUnitCode.KiloHertz);
                        
                    case SmpParamUnitFormat.MegaHertz:
                        return Localizer.GetString(SmpUnitCode.MegaHertz);

                    case SmpParamUnitFormat.Baud:
                        return Localizer.GetString(SmpUnitCode.Baud);
                        
                    case SmpParamUnitFormat.KiloBaud:
                        return Localizer.GetString(SmpUnitCode.KiloBaud);
                        
                    case SmpParamUnitFormat.MegaBaud:
                        return Localizer.GetString(SmpUnitCode.MegaBaud);

                    case SmpParamUnitFormat.Bit:
                        return Localizer.GetString(SmpUnitCode.Bit);
                        
                    case SmpParamUnitFormat.KiloBit:
                        return Localizer.GetString(SmpUnitCode.KiloBit);
                        
                    case SmpParamUnitFormat.MegaBit:
                        return Localizer.GetString(SmpUnitCode.MegaBit);

                    case SmpParamUnitFormat.VoltPerAmpere:
                        return Localizer.GetString(SmpUnitCode.VoltPerAmpere);
                    
                    case SmpParamUnitFormat.MilliVoltPerAmpere:
                        return Localizer.GetString(SmpUnitCode.MilliVoltPerAmpere);
                    
                    case SmpParamUnitFormat.MicroVoltPerAmpere:
                        return Localizer.GetString(SmpUnitCode.MicroVoltPerAmpere);

                    case SmpParamUnitFormat.NewtonMetreSecondPerRad:
                        return Localizer.GetString(SmpUnitCode.NewtonMetreSecondPerRad);
                    
                    case SmpParamUnitFormat.MilliNewtonMetreSecondPerRad:
                        return Localizer.GetString(SmpUnitCode.MilliNewtonMetreSecondPerRad);
                    
                    case SmpParamUnitFormat.MicroNewtonMetreSecondPerRad:
                        return Localizer.GetString(SmpUnitCode.MicroNewtonMetreSecondPerRad);

                    // Every unit format must be listed here; a new SmpParamUnitFormat member
                    // throws until a case is added.
                    default:
                        throw new NotSupportedException();
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Converts the parameter's binary data into an double-precision floating-point number.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Double"/> which represents the parameter's value in a user-class
        /// representation, requires the parameter to be in a valid state.
        /// </returns>
        private double GetNumericValue()
        {
            switch (Descriptor.Type)
            {
                case SmpDataType.DT_UINT8:
                    return Data[0];

                case SmpDataType.DT_INT8:
                    return (sbyte) Data[0];

                case SmpDataType.DT_UINT16:
                    return BitConverter.ToUInt16(Data, 0);

                case SmpDataType.DT_INT16:
                    return BitConverter.ToInt16(Data, 0);

                case SmpDataType.DT_UINT32:
                    return BitConverter.ToUInt32(Data, 0);

                case SmpDataType.DT_INT32:
                    return BitConverter.ToInt32(Data, 0);

                case SmpDataType.DT_UINT64:
                    return BitConverter.ToUInt64(Data, 0);

                case SmpDataType.DT_INT64:
                    return BitConverter.ToInt64(Data, 0);

                case SmpDataType.DT_FLOAT:
                    return BitConverter.ToSingle(Data, 0);

                case SmpDataType.DT_DOUBLE:
                    return BitConverter.ToDouble(Data, 0);

                case SmpDataType.DT_BOOL:
                    // A boolean is exposed as 0 or 1 so it can be compared against Minimum,
                    // Maximum and enumeration values.
                    return Convert.ToInt16(BitConverter.ToBoolean(Data, 0));

                case SmpDataType.DT_ENUM:
                    return BitConverter.ToUInt16(Data, 0);

                case SmpDataType.DT_VAR32:
                    return this.Configuration != null && this.Configuration.UnitSystem.IsInteger ?
                        BitConverter.ToInt32(Data, 0) : BitConverter.ToSingle(Data, 0);

                default:
                    throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Assigns a <see cref="System.Double"/> value as user-class representation into the
        /// parameter's binary data.
        /// </summary>
        /// <param name="value">
        /// A <see cref="System.Double"/> value which describes the value of the parameter noted in
        /// a user-class representation.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method can be overrided by derived classes to provide custom value conversions.
        /// </para>
        /// </remarks>
        protected virtual void SetNumericValue(double value)
        {
            switch (Descriptor.Type)
            {
                case SmpDataType.DT_UINT8:
                    var uint8ba = new byte[1];
                    uint8ba[0] = Convert.ToByte(value);
                    this.Data = uint8ba;
                    break;

                case SmpDataType.DT_INT8:
                    var int8ba = new byte[1];
                    // The signed value is kept as its two's complement byte, so -1 is stored as
                    // 0xFF and read back as -1 through the sbyte cast.
                    int8ba[0] = (byte) Convert.ToSByte(value);
                    Data = int8ba;
                    break;

                case SmpDataType.DT_UINT16:
                    Data = BitConverter.GetBytes(Convert.ToUInt16(value));
                    break;

                case SmpDataType.DT_INT16:
                    Data = BitConverter.GetBytes(Convert.ToInt16(value));
                    break;

                case SmpDataType.DT_UINT32:
                    Data = BitConverter.GetBytes(Convert.ToUInt32(value));
                    break;

                case SmpDataType.DT_INT32:
                    Data = BitConverter.GetBytes(Convert.ToInt32(value));
                    break;

                case SmpDataType.DT_UINT64:
                    Data = BitConverter.GetBytes(Convert.ToUInt64(value));
                    break;

                case SmpDataType.DT_INT64:
                    Data = BitConverter.GetBytes(Convert.ToInt64(value));
                    break;

                case SmpDataType.DT_FLOAT:
                    Data = BitConverter.GetBytes(Convert.ToSingle(value));
                    break;

                case SmpDataType.DT_DOUBLE:
                    Data = BitConverter.GetBytes(value);
                    break;

                case SmpDataType.DT_BOOL:
                    // Any non-zero value becomes true.
                    Data = BitConverter.GetBytes(Convert.ToBoolean(value));
                    break;

                case SmpDataType.DT_ENUM:
                    Data = BitConverter.GetBytes(Convert.ToUInt16(value));
                    break;

                case SmpDataType.DT_VAR32:
                    Data = this.Configuration != null && this.Configuration.UnitSystem.IsInteger ?
                        BitConverter.GetBytes(Convert.ToInt32(value)) :
                        BitConverter.GetBytes(Convert.ToSingle(value));
                    break;

                default:
                    throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Converts the parameter's binary data as into a string object representation.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> which represents the parameter's value, requires the
        /// parameter to be in a valid state.
        /// </returns>
        private string GetTextValue()
        {
            // Enumerated parameters show the entry name; First throws when no entry matches, which
            // GetValidity rules out for valid parameters.
            if (Descriptor.Enumeration.Length > 0)
            {
                return Descriptor.Enumeration.First(
                    delegate(NamedValue<double> i) { return i.Value == this.NumericValue; }).Name;
            }

            if (Descriptor.Type == SmpDataType.DT_UNKNOWN)
            {
                return string.Empty;
            }

            if (Descriptor.Type == SmpDataType.DT_UINT8)
            {
                var value = Data[0];
                // The number after X is a minimum digit count, so wider values still show in full;
                // 255 is shown as "0xFF".
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 1 + "}", value) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_INT8)
            {
                var value = (sbyte) Data[0];
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 1 + "}", value) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT16)
            {
                var value = BitConverter.ToUInt16(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 2 + "}", value) :
                    Descriptor.Format == SmpParamDisplayFormat.Version ?
                    Smp.FormatVersion(value) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_INT16)
            {
                var value = BitConverter.ToInt16(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 2 + "}", value) : value.ToString();
            }

            else if (Descriptor.Type == SmpDataType.DT_UINT32)
            {
                var value = BitConverter.ToUInt32(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 4 + "}", value) :
                    Descriptor.Format == SmpParamDisplayFormat.Date ? new DateTime(Data[0] * 100 +
                    Data[1], Data[2], Data[3]).ToString("D") :
                    Descriptor.Format == SmpParamDisplayFormat.Time ? new TimeSpan(Data[1], Data[2],
                    Data[3]).ToString("g") : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_INT32 ||
                (Descriptor.Type == SmpDataType.DT_VAR32 &&
                this.Configuration != null && this.Configuration.UnitSystem.IsInteger) )
            {
                var value = BitConverter.ToInt32(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 4 + "}", value) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT64)
            {
                var value = BitConverter.ToUInt64(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 8 + "}", value) :
                    Descriptor.Format == SmpParamDisplayFormat.MAC ? string.Format(
                    "{" + "0:X" + 2 + "}{" + 1 + ":X" + 2 + "}{" + 2 + ":X" + 2 + "}{" +
                    3 + ":X" + 2 + "}{" + 4 + ":X" + 2 + "}{" + 5 + ":X" + 2 + "}",
                    Data[7], Data[6], Data[5], Data[4], Data[3], Data[2]) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_INT64)
            {
                var value = BitConverter.ToInt64(Data, 0);
                return Descriptor.Format == SmpParamDisplayFormat.Hex ? string.Format(
                    "0x{" + "0:X" + 8 + "}", value) : value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_FLOAT ||
                (Descriptor.Type == SmpDataType.DT_VAR32 &&
                (this.Configuration == null || !this.Configuration.UnitSystem.IsInteger)) )
            {
                // The float is rounded to 6 digits before formatting so single-precision noise is
                // not shown to the user.
                var value = (float) Utils.RoundDouble(BitConverter.ToSingle(Data, 0), 6);
                return
                    Descriptor.Format == SmpParamDisplayFormat.Decimals0 ? value.ToString("F0") :
                    Descriptor.Format == SmpParamDisplayFormat.Decimals1 ? value.ToString("F1") :
                    value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_DOUBLE)
            {
                var value = Utils.RoundDouble(BitConverter.ToDouble(Data, 0), 14);
                return
                    Descriptor.Format == SmpParamDisplayFormat.Decimals0 ? value.ToString("F0") :
                    Descriptor.Format == SmpParamDisplayFormat.Decimals1 ? value.ToString("F1") :
                    value.ToString();
            }
            else if (Descriptor.Type == SmpDataType.DT_STRING)
            {
                return Encoding.ASCII.GetString(Data);
            }
            else if (Descriptor.Type == SmpDataType.DT_BOOL)
            {
                return Localizer.GetBooleanString(BitConverter.ToBoolean(Data, 0));
            }
            else if (Descriptor.Type == SmpDataType.DT_BINARY)
            {
                return BitConverter.ToString(Data);
            }
            else if (Descriptor.Type == SmpDataType.DT_ENUM)
            {
                // Although the value is stored as UInt16, the text is taken as Int16, so values
                // above 32767 show as negative numbers.
                return BitConverter.ToInt16(Data, 0).ToString();
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Assigns a <see cref="System.String"/> value as textual representation into the
        /// parameter's binary data.
        /// </summary>
        /// <param name="value">
        /// A <see cref="System.String"/> value which describes the value of the parameter noted in
        /// a textual representation.
        /// </param>
        private void SetTextValue(string value)
        {
            // A case-insensitive name match wins; any other text is parsed as a number, and a
            // number that matches no entry is still stored but later reported as out of range.
            if (Descriptor.Enumeration.Length > 0)
            {
                var result = Descriptor.Enumeration.FirstOrDefault(
                    i => i.Name.Equals(value, StringComparison.InvariantCultureIgnoreCase));
                NumericValue = result != null ? result.Value : double.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT8)
            {
                NumericValue = Descriptor.Format == SmpParamDisplayFormat.Hex ?
                    byte.Parse(value.Replace("0x", string.Empty),
                    System.Globalization.NumberStyles.HexNumber) : byte.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_INT8)
            {
                NumericValue = Descriptor.Format == SmpParamDisplayFormat.Hex ?
                    sbyte.Parse(value.Replace("0x", string.Empty),
                    System.Globalization.NumberStyles.HexNumber) : sbyte.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT16)
            {
                if (Descriptor.Format == SmpParamDisplayFormat.Hex)
                {
                    NumericValue = ushort.Parse(value.Replace("0x", string.Empty),
                        System.Globalization.NumberStyles.HexNumber);
                }
                else if (Descriptor.Format == SmpParamDisplayFormat.Version)
                {
                    // A version is stored as Major * 100 + Minor, so "2.15" becomes 215;
                    // Version.Parse requires at least two components.
                    var version = Version.Parse(value);
                    NumericValue =
                        Convert.ToUInt16(version.Major * 100 +
                        version.Minor);
                }
                else
                {
                    NumericValue = ushort.Parse(value);
                }
            }
            else if (Descriptor.Type == SmpDataType.DT_INT16)
            {
                NumericValue = Descriptor.Format == SmpParamDisplayFormat.Hex ?
                    short.Parse(value.Replace("0x", string.Empty),
                    System.Globalization.NumberStyles.HexNumber) : short.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT32)
            {
                if (Descriptor.Format == SmpParamDisplayFormat.Hex)
                {
                    NumericValue = uint.Parse(value.Replace("0x", string.Empty),
                        System.Globalization.NumberStyles.HexNumber);
                }
                else if (Descriptor.Format == SmpParamDisplayFormat.Date)
                {
                    var datetime = DateTime.Parse(value);
                    
                    // Packs the date so that, in the little-endian bytes, Data[0] is the century,
                    // Data[1] the year in the century, Data[2] the month and Data[3] the day;
                    // 2024-03-15 becomes {20, 24, 3, 15}.
                    NumericValue = datetime.Year / 100 | (datetime.Year % 100 << 8) | (datetime.Month << 16) | (datetime.Day << 24);
                }
                else if (Descriptor.Format == SmpParamDisplayFormat.Time)
                {
                    var timespan = TimeSpan.Parse(value);
                    
                    // Data[0] stays zero and hours, minutes and seconds go to Data[1..3]; 13:45:30
                    // becomes {0, 13, 45, 30}. Days of the TimeSpan are dropped.
                    NumericValue = timespan.Hours << 8 | timespan.Minutes << 16 | timespan.Seconds << 24;
                }
                else
                {
                    NumericValue = uint.Parse(value);
                }
            }
            else if (Descriptor.Type == SmpDataType.DT_INT32 ||
                (Descriptor.Type == SmpDataType.DT_VAR32 &&
                this.Configuration != null && this.Configuration.UnitSystem.IsInteger) )
            {
                NumericValue = Descriptor.Format == SmpParamDisplayFormat.Hex ?
                    int.Parse(value.Replace("0x", string.Empty),
                    System.Globalization.NumberStyles.HexNumber) : int.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_UINT64)
            {
                if (Descriptor.Format == SmpParamDisplayFormat.Hex)
                {
                    // 64-bit values are written straight to Data because a double holds integers
                    // exactly only up to 2^53, and routing them through NumericValue could change
                    // large values.
                    Data = BitConverter.GetBytes(ulong.Parse(value.Replace("0x", string.Empty),
                        System.Globalization.NumberStyles.HexNumber));
                }
                else if (Descriptor.Format == SmpParamDisplayFormat.MAC)
                {
                    // Colons are removed first so that colon-separated addresses parse like
                    // hyphenated or plain hex ones.
                    var address = PhysicalAddress.Parse(value.Replace(":", string.Empty));
                    // The six address bytes are written in reverse into Data[7..2], leaving
                    // Data[0..1] zero, matching the order read back in GetTextValue.
                    Data = new byte[8];
                    for (int index = 0; index < 6; index++)
                    {
                        Data[7 - index] = address.GetAddressBytes()[index];
                    }
                }
                else
                {
                    Data = BitConverter.GetBytes(ulong.Parse(value));
                }
            }
            else if (Descriptor.Type == SmpDataType.DT_INT64)
            {
                Data = Descriptor.Format == SmpParamDisplayFormat.Hex ?
                    BitConverter.GetBytes(long.Parse(value.Replace("0x", string.Empty),
                    System.Globalization.NumberStyles.HexNumber)) :
                    BitConverter.GetBytes(long.Parse(value));
            }
            else if (Descriptor.Type == SmpDataType.DT_FLOAT ||
                (Descriptor.Type == SmpDataType.DT_VAR32 &&
                (this.Configuration == null || !this.Configuration.UnitSystem.IsInteger)) )
            {
                NumericValue = float.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_DOUBLE)
            {
                NumericValue = double.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_STRING)
            {
                // Characters outside ASCII cannot be represented and are replaced during encoding.
                Data = Encoding.ASCII.GetBytes(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_BOOL)
            {
                // The localized words are tried first, case-insensitively, so text shown by
                // GetTextValue can be written back; otherwise bool.Parse accepts "True" or "False"
                // and throws on anything else.
                if (Localizer.GetBooleanString(false).Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Data = BitConverter.GetBytes(false);
                }
                else if (Localizer.GetBooleanString(true).Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    Data = BitConverter.GetBytes(true);
                }
                else
                {
                    Data = BitConverter.GetBytes(bool.Parse(value));
                }
            }
            else if (Descriptor.Type == SmpDataType.DT_BINARY)
            {
                // Bytes.Parse is expected to read the form that BitConverter.ToString produces in
                // GetTextValue.
                Data = Bytes.Parse(value);
            }
            else if (Descriptor.Type == SmpDataType.DT_ENUM)
            {
                NumericValue = ushort.Parse(value);
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        
        /// <summary>
        /// Creates a snapshot of the current data which is then represented internally for later
        /// differential checks.
        /// </summary>
        public void CopyDataToSnapshot()
        {
            // A copy is stored so later changes to Data do not alter the snapshot.
            this.snapshot = this.Data != null ? (byte[]) this.Data.Clone() : null;
        }
        
        /// <summary>
        /// Restores a previously created snapshot from a <see cref="CopyDataToSnapshot"/> call if
        /// any.
        /// </summary>
        public void CopyDataFromSnapshot()
        {
            // A copy is restored so the snapshot survives edits and can be restored again; with no
            // snapshot, Data becomes null.
            Data =  this.snapshot != null ? (byte[]) this.snapshot.Clone() : null;
        }
        
        #endregion
    }

    #endregion
}
