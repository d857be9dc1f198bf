/*
 * Treats one module parameter's numeric value as the active unit type, and keeps every other valid
 * 32-bit parameter in the same configuration consistent with it. When the value moves from one
 * defined unit type to another, SetNumericValue first has AdjustParameters rescale and re-encode
 * those parameters, and only then stores the new type. Rescaling reads each parameter's old and
 * new format from its descriptor's Integer or Floating entry. It then applies either the ratios
 * table or a power-of-thousand prefix shift. The four read-only properties turn the current type
 * into localized unit labels through Common.Localizer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Selvinex.SMP
{
    /// <summary>
    /// These attributes only silence two code-analysis rules for this class and have no effect at
    /// run time.
    /// </summary>
    [SuppressMessage( "Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable" )]
    [SuppressMessage( "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible" )]
    internal class UnitSystem : ModuleParameter
    {
        /// <summary>
        /// Being const, this value is copied into any code that reads it at compile time, so
        /// changing it needs a rebuild of those callers.
        /// </summary>
        public const SmpAdiParamCode PARAMETER_CODE = SmpAdiParamCode.UnitSystem;

        /// <summary>
        /// All state lives in the base class, including the Configuration that AdjustParameters
        /// searches and the IsValid and NumericValue members used throughout.
        /// </summary>
        public UnitSystem(ParameterDescriptor descriptor, ModuleConfiguration configuration)
            : base(descriptor, configuration)
        {
        }

        /// <summary>
        /// Gives the raw numeric value as a unit type, with no check that the result is a defined
        /// member.
        /// </summary>
        public SmpUnitType Type
        {
            // The cast to int truncates toward zero, so a stored 2.9 reads as the member with
            // value 2, and any integer converts even when no member matches it.
            get { return ( SmpUnitType )(int)NumericValue; }
            // Assigning here goes through NumericValue, so a change of type triggers the same
            // rescaling of other parameters as any other write.
            set { NumericValue = ( int )value; }
        }

        /// <summary>
        /// The integer encoding is chosen purely by enum order: every type whose underlying value
        /// is above UNIT_INTERN counts as integer, and an invalid parameter always reports false.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                if ( IsValid )
                {
                    return Type > SmpUnitType.UNIT_INTERN;
                }

                return false;
            }
        }

        /// <summary>
        /// Rescales dependent parameters before storing the new value, so AdjustParameters still
        /// sees the old type in NumericValue.
        /// </summary>
        protected override void SetNumericValue( double value )
        {
            // Conversion happens only when this parameter is valid and both the current and the
            // requested values, truncated to int, name defined unit types. Otherwise the value is
            // stored with no change to other parameters.
            if ( IsValid && Enum.IsDefined( typeof( SmpUnitType ), ( SmpUnitType )(int)NumericValue ) && Enum.IsDefined( typeof( SmpUnitType ), ( SmpUnitType )(int)value ) )
            {
                // Writing the same value again skips the rescale, so repeated writes cannot scale
                // parameters twice.
                if ( NumericValue != value )
                {
                    // If this throws, for example on an Int32 overflow, the exception leaves the
                    // method before base.SetNumericValue, so the unit type stays at its old value
                    // as well.
                    AdjustParameters( ( SmpUnitType )(int)NumericValue, ( SmpUnitType )(int)value );
                }
            }

            // Reached in every case, converted or not.
            base.SetNumericValue( value );
        }

        /// <summary>
        /// Works in two passes: it first computes new bytes for all affected parameters into a
        /// list, then assigns them. A failure in the first pass therefore changes nothing.
        /// </summary>
        private void AdjustParameters( SmpUnitType before, SmpUnitType after )
        {
            var pending = new List<KeyValuePair<ModuleParameter, byte[]>>();
            // Only valid parameters whose descriptor type is DT_VAR32 take part, and all such
            // parameters in the configuration are visited, whatever unit format they have.
            foreach ( ModuleParameter param in Configuration.FindParameters( i => i.Descriptor.Type == SmpDataType.DT_VAR32 && i.IsValid ) )
            {
                double value = param.NumericValue;
                // Each descriptor holds one format for integer unit systems and one for floating
                // ones. The choice follows the same rule as IsInteger, with types above
                // UNIT_INTERN meaning integer.
                var from = before > SmpUnitType.UNIT_INTERN ? param.Descriptor.Integer : param.Descriptor.Floating;
                var to = after > SmpUnitType.UNIT_INTERN ? param.Descriptor.Integer : param.Descriptor.Floating;

                // This branch fires only when both formats are the same motion kind. A Range
                // parameter paired with Velocity, or any pair listed in none of the branches
                // below, keeps its value unchanged.
                if ( ( from == SmpParamUnitFormat.Range && to == SmpParamUnitFormat.Range ) || ( from == SmpParamUnitFormat.Velocity && to == SmpParamUnitFormat.Velocity )
                    || ( from == SmpParamUnitFormat.Acceleration && to == SmpParamUnitFormat.Acceleration ) || ( from == SmpParamUnitFormat.Jerk && to == SmpParamUnitFormat.Jerk ) )
                {
                    // The same factor is used for range, velocity, acceleration and jerk, indexed
                    // by the underlying values of the unit types. For example, going from the type
                    // with value 0 to the one with value 1 gives .001 / 1.0, so 500 becomes 0.5.
                    value *= ratios[ (int)after ] / ratios[ (int)before ];
                }
                else if ( ( from == SmpParamUnitFormat.Ampere && to == SmpParamUnitFormat.MilliAmpere ) || ( from == SmpParamUnitFormat.MilliAmpere && to == SmpParamUnitFormat.MicroAmpere )
                    || ( from == SmpParamUnitFormat.Second && to == SmpParamUnitFormat.MilliSecond ) || ( from == SmpParamUnitFormat.MilliSecond && to == SmpParamUnitFormat.MicroSecond )
                    || ( from == SmpParamUnitFormat.Volt && to == SmpParamUnitFormat.MilliVolt ) || ( from == SmpParamUnitFormat.MilliVolt && to == SmpParamUnitFormat.MicroVolt )
                    || ( from == SmpParamUnitFormat.Ohm && to == SmpParamUnitFormat.MilliOhm ) || ( from == SmpParamUnitFormat.MilliOhm && to == SmpParamUnitFormat.MicroOhm )
                    || ( from == SmpParamUnitFormat.Henry && to == SmpParamUnitFormat.MilliHenry ) || ( from == SmpParamUnitFormat.MilliHenry && to == SmpParamUnitFormat.MicroHenry )
                    || ( from == SmpParamUnitFormat.NewtonMetrePerAmpere && to == SmpParamUnitFormat.MilliNewtonMetrePerAmpere ) || ( from == SmpParamUnitFormat.MilliNewtonMetrePerAmpere && to == SmpParamUnitFormat.MicroNewtonMetrePerAmpere )
                    || ( from == SmpParamUnitFormat.KiloHertz && to == SmpParamUnitFormat.Hertz ) || ( from == SmpParamUnitFormat.MegaHertz && to == SmpParamUnitFormat.KiloHertz )
                    || ( from == SmpParamUnitFormat.KiloBaud && to == SmpParamUnitFormat.Baud ) || ( from == SmpParamUnitFormat.MegaBaud && to == SmpParamUnitFormat.KiloBaud )
                    || ( from == SmpParamUnitFormat.KiloBit && to == SmpParamUnitFormat.Bit ) || ( from == SmpParamUnitFormat.MegaBit && to == SmpParamUnitFormat.KiloBit )
                    || ( from == SmpParamUnitFormat.VoltPerAmpere && to == SmpParamUnitFormat.MilliVoltPerAmpere) || (from == SmpParamUnitFormat.MilliVoltPerAmpere && to == SmpParamUnitFormat.MicroVoltPerAmpere)
                    || (from == SmpParamUnitFormat.NewtonMetreSecondPerRad && to == SmpParamUnitFormat.MilliNewtonMetreSecondPerRad) || (from == SmpParamUnitFormat.MilliNewtonMetreSecondPerRad && to == SmpParamUnitFormat.MicroNewtonMetreSecondPerRad)
                    )
                {
                    // Pairs here go one prefix step toward the smaller unit, so the number grows.
                    // For example, Ampere to MilliAmpere turns 1.5 into 1500, and KiloHertz to
                    // Hertz turns 2 into 2000.
                    value *= 1000.0;
                }
                else if ( ( from == SmpParamUnitFormat.Ampere && to == SmpParamUnitFormat.MicroAmpere )
                    || ( from == SmpParamUnitFormat.Second && to == SmpParamUnitFormat.MicroSecond )
                    || ( from == SmpParamUnitFormat.Volt && to == SmpParamUnitFormat.MicroVolt )
                    || ( from == SmpParamUnitFormat.Ohm && to == SmpParamUnitFormat.MicroOhm )
                    || ( from == SmpParamUnitFormat.Henry && to == SmpParamUnitFormat.MicroHenry )
                    || ( from == SmpParamUnitFormat.NewtonMetrePerAmpere && to == SmpParamUnitFormat.MicroNewtonMetrePerAmpere )
                    || ( from == SmpParamUnitFormat.MegaHertz && to == SmpParamUnitFormat.Hertz )
                    || ( from == SmpParamUnitFormat.MegaBaud && to == SmpParamUnitFormat.Baud )
                    || ( from == SmpParamUnitFormat.MegaBit && to == SmpParamUnitFormat.Bit )
                    || (from == SmpParamUnitFormat.VoltPerAmpere && to == SmpParamUnitFormat.MicroVoltPerAmpere)
                    || (from == SmpParamUnitFormat.NewtonMetreSecondPerRad && to == SmpParamUnitFormat.MicroNewtonMetreSecondPerRad)
                    )
                {
                    // Two prefix steps toward the smaller unit. For example, Ampere to MicroAmpere
                    // turns 0.002 into 2000, and MegaBaud to Baud turns 1 into 1000000.
                    value *= 1000000.0;
                }
                else if ( ( to == SmpParamUnitFormat.Ampere && from == SmpParamUnitFormat.MilliAmpere ) || ( to == SmpParamUnitFormat.MilliAmpere && from == SmpParamUnitFormat.MicroAmpere )
                    || ( to == SmpParamUnitFormat.Second && from == SmpParamUnitFormat.MilliSecond ) || ( to == SmpParamUnitFormat.MilliSecond && from == SmpParamUnitFormat.MicroSecond )
                    || ( to == SmpParamUnitFormat.Volt && from == SmpParamUnitFormat.MilliVolt ) || ( to == SmpParamUnitFormat.MilliVolt && from == SmpParamUnitFormat.MicroVolt )
                    || ( to == SmpParamUnitFormat.Ohm && from == SmpParamUnitFormat.MilliOhm ) || ( to == SmpParamUnitFormat.MilliOhm && from == SmpParamUnitFormat.MicroOhm )
                    || ( to == SmpParamUnitFormat.Henry && from == SmpParamUnitFormat.MilliHenry ) || ( to == SmpParamUnitFormat.MilliHenry && from == SmpParamUnitFormat.MicroHenry )
                    || ( to == SmpParamUnitFormat.NewtonMetrePerAmpere && from == SmpParamUnitFormat.MilliNewtonMetrePerAmpere ) || ( to == SmpParamUnitFormat.MilliNewtonMetrePerAmpere && from == SmpParamUnitFormat.MicroNewtonMetrePerAmpere )
                    || ( to == SmpParamUnitFormat.KiloHertz && from == SmpParamUnitFormat.Hertz ) || ( to == SmpParamUnitFormat.MegaHertz && from == SmpParamUnitFormat.KiloHertz )
                    || ( to == SmpParamUnitFormat.KiloBaud && from == SmpParamUnitFormat.Baud ) || ( to == SmpParamUnitFormat.MegaBaud && from == SmpParamUnitFormat.KiloBaud )
                    || ( to == SmpParamUnitFormat.KiloBit && from == SmpParamUnitFormat.Bit ) || ( to == SmpParamUnitFormat.MegaBit && from == SmpParamUnitFormat.KiloBit )
                    || (to == SmpParamUnitFormat.VoltPerAmpere && from == SmpParamUnitFormat.MilliVoltPerAmpere) || (to == SmpParamUnitFormat.MilliVoltPerAmpere && from == SmpParamUnitFormat.MicroVoltPerAmpere)
                    || (to == SmpParamUnitFormat.NewtonMetreSecondPerRad && from == SmpParamUnitFormat.MilliNewtonMetreSecondPerRad) || (to == SmpParamUnitFormat.MilliNewtonMetreSecondPerRad && from == SmpParamUnitFormat.MicroNewtonMetreSecondPerRad)
                    )
                {
                    // The mirror of the ×1000 pairs, one step toward the larger unit. For example,
                    // MilliSecond to Second turns 250 into 0.25.
                    value /= 1000.0;
                }
                else if ( ( to == SmpParamUnitFormat.Ampere && from == SmpParamUnitFormat.MicroAmpere )
                    || ( to == SmpParamUnitFormat.Second && from == SmpParamUnitFormat.MicroSecond )
                    || ( to == SmpParamUnitFormat.Volt && from == SmpParamUnitFormat.MicroVolt )
                    || ( to == SmpParamUnitFormat.Ohm && from == SmpParamUnitFormat.MicroOhm )
                    || ( to == SmpParamUnitFormat.Henry && from == SmpParamUnitFormat.MicroHenry )
                    || ( to == SmpParamUnitFormat.NewtonMetrePerAmpere && from == SmpParamUnitFormat.MicroNewtonMetrePerAmpere )
                    || ( to == SmpParamUnitFormat.MegaHertz && from == SmpParamUnitFormat.Hertz )
                    || ( to == SmpParamUnitFormat.MegaBaud && from == SmpParamUnitFormat.Baud )
                    || ( to == SmpParamUnitFormat.MegaBit && from == SmpParamUnitFormat.Bit )
                    || ( to == SmpParamUnitFormat.VoltPerAmpere && from == SmpParamUnitFormat.MicroVoltPerAmpere)
                    || (to == SmpParamUnitFormat.NewtonMetreSecondPerRad && from == SmpParamUnitFormat.MicroNewtonMetreSecondPerRad)
                    )
                {
                    // The mirror of the ×1000000 pairs. For example, MicroVolt to Volt turns
                    // 1500000 into 1.5, and Hertz to MegaHertz turns 2500 into 0.0025.
                    value /= 1000000.0;
                }

                // Every valid 32-bit parameter is re-encoded here, even one that matched no branch
                // above, so its bytes always follow the encoding of the new unit system: a 32-bit
                // integer when the new type is above UNIT_INTERN, otherwise a 32-bit float.
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even one
                // (2.5 becomes 2), and throws OverflowException when the scaled value falls
                // outside the Int32 range. That exception aborts the change before any parameter
                // is rewritten. Convert.ToSingle keeps about seven significant digits.
                pending.Add( new KeyValuePair<ModuleParameter, byte[]>( param, ( int )after > ( int )SmpUnitType.UNIT_INTERN ? BitConverter.GetBytes( Convert.ToInt32( value ) ) : BitConverter.GetBytes( Convert.ToSingle( value ) ) ) );
            }

            // Second pass: each assignment hands a parameter a four-byte array in the machine's
            // byte order. Parameters are written in the order FindParameters returned them.
            foreach ( var item in pending )
            {
                item.Key.Data = item.Value;
            }
        }

        /// <summary>
        /// Indexed by the underlying int of SmpUnitType, so it needs an entry for every type value
        /// that can reach AdjustParameters. A type value of 10 or more, or a negative one, would
        /// throw IndexOutOfRangeException.
        /// </summary>
        private readonly static double[] ratios = new double[] { 1.0, .001, .03937, Math.PI * 2.0, 360.0, 1.0, 1000.0, 360000.0 * 1000.0, 39370.0, 360000.0 };

        /// <summary>
        /// Maps the current type to a localized length or angle label. Validity is not checked, so
        /// an invalid parameter maps whatever its raw value truncates to.
        /// </summary>
        public string RangeUnit
        {
            get
            {
                // Ten unit types are handled, one case each. Adding a member to SmpUnitType needs
                // a matching case here and in the three properties below.
                switch ( Type )
                {
                    case SmpUnitType.UNIT_MM:
                        return Common.Localizer.GetString( SmpUnitCode.MilliMetre );

                    case SmpUnitType.UNIT_M:
                        return Common.Localizer.GetString( SmpUnitCode.Metre );

                    case SmpUnitType.UNIT_INCH:
                        return Common.Localizer.GetString( SmpUnitCode.Inch );

                    case SmpUnitType.UNIT_RAD:
                        return Common.Localizer.GetString( SmpUnitCode.Rad );

                    case SmpUnitType.UNIT_GRAD:
                        return Common.Localizer.GetString( SmpUnitCode.Degree );

                    case SmpUnitType.UNIT_INTERN:
                        return Common.Localizer.GetString( SmpUnitCode.Rotation );

                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroMetre );

                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroDegree );

                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroInch );

                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MilliDegree );
                }

                // Reached for any type value without a case, such as an integer that names no enum
                // member.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same mapping and same NotSupportedException rule as RangeUnit, giving the per-second
        /// form of each unit.
        /// </summary>
        public string VelocityUnit
        {
            get
            {
                switch ( Type )
                {
                    case SmpUnitType.UNIT_MM:
                        return Common.Localizer.GetString( SmpUnitCode.MilliMetrePerSecond );

                    case SmpUnitType.UNIT_M:
                        return Common.Localizer.GetString( SmpUnitCode.MetrePerSecond );

                    case SmpUnitType.UNIT_INCH:
                        return Common.Localizer.GetString( SmpUnitCode.InchPerSecond );

                    case SmpUnitType.UNIT_RAD:
                        return Common.Localizer.GetString( SmpUnitCode.RadPerSecond );

                    case SmpUnitType.UNIT_GRAD:
                        return Common.Localizer.GetString( SmpUnitCode.DegreePerSecond );

                    case SmpUnitType.UNIT_INTERN:
                        return Common.Localizer.GetString( SmpUnitCode.RotationPerSecond );

                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroMetrePerSecond );

                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroDegreePerSecond );

                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroInchPerSecond );

                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MilliDegreePerSecond );
                }

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same mapping and same NotSupportedException rule as RangeUnit, giving the
        /// per-second-squared form of each unit.
        /// </summary>
        public string AccelerationUnit
        {
            get
            {
                switch ( Type )
                {
                    case SmpUnitType.UNIT_MM:
                        return Common.Localizer.GetString( SmpUnitCode.MilliMetrePerSecond2 );

                    case SmpUnitType.UNIT_M:
                        return Common.Localizer.GetString( SmpUnitCode.MetrePerSecond2 );

                    case SmpUnitType.UNIT_INCH:
                        return Common.Localizer.GetString( SmpUnitCode.InchPerSecond2 );

                    case SmpUnitType.UNIT_RAD:
                        return Common.Localizer.GetString( SmpUnitCode.RadPerSecond2 );

                    case SmpUnitType.UNIT_GRAD:
                        return Common.Localizer.GetString( SmpUnitCode.DegreePerSecond2 );

                    case SmpUnitType.UNIT_INTERN:
                        return Common.Localizer.GetString( SmpUnitCode.RotationPerSecond2 );

                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroMetrePerSecond2 );

                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroDegreePerSecond2 );

                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroInchPerSecond2 );

                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MilliDegreePerSecond2 );
                }

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Same mapping and same NotSupportedException rule as RangeUnit, giving the
        /// per-second-cubed form of each unit.
        /// </summary>
        public string JerkUnit
        {
            get
            {
                switch ( Type )
                {
                    case SmpUnitType.UNIT_MM:
                        return Common.Localizer.GetString( SmpUnitCode.MilliMetrePerSecond3 );

                    case SmpUnitType.UNIT_M:
                        return Common.Localizer.GetString( SmpUnitCode.MetrePerSecond3 );

                    case SmpUnitType.UNIT_INCH:
                        return Common.Localizer.GetString( SmpUnitCode.InchPerSecond3 );

                    case SmpUnitType.UNIT_RAD:
                        return Common.Localizer.GetString( SmpUnitCode.RadPerSecond3 );

                    case SmpUnitType.UNIT_GRAD:
                        return Common.Localizer.GetString( SmpUnitCode.DegreePerSecond3 );

                    case SmpUnitType.UNIT_INTERN:
                        return Common.Localizer.GetString( SmpUnitCode.RotationPerSecond3 );

                    case SmpUnitType.UNIT_MICRO_M_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroMetrePerSecond3 );

                    case SmpUnitType.UNIT_MICRO_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroDegreePerSecond3 );

                    case SmpUnitType.UNIT_MICRO_INCH_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MicroInchPerSecond3 );

                    case SmpUnitType.UNIT_MILLI_GRAD_INTEGER:
                        return Common.Localizer.GetString( SmpUnitCode.MilliDegreePerSecond3 );
                }

                throw new NotSupportedException();
            }
        }
    }
}
