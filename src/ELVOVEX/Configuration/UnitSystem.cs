/*
 * Treats the module's numeric parameter value as a unit-type code and supplies localized unit
 * labels for that unit. There are labels for range, velocity, acceleration and jerk values. When
 * the value changes from one defined unit type to another, SetNumericValue first rescales the
 * 32-bit variable parameters of the configuration and only then lets the base class store the new
 * code. AdjustParameters computes all new byte arrays before assigning any of them. A conversion
 * failure therefore leaves both the parameters and the unit code as they were. Unit types whose
 * code is above UNIT_INTERN count as integer systems: they use the descriptor's Integer unit
 * format and are stored as Int32 bytes. The others use the Floating format and Single bytes.
 */
using System;
using System.Collections.Generic;
using Selvinex.Common;
using Selvinex.ELVOVEX.Configuration;

namespace Selvinex.ELVOVEX.Configuration
{
  /// <summary>
  /// Represents an unit system parameter.
  /// </summary>
  internal class UnitSystem : ModuleParameter
  {
    /// <summary>
    /// Adapi parameter code for unit system
    /// </summary>
    public const ElvovexAdiParamCode PARAMETER_CODE = ElvovexAdiParamCode.UnitSystem;

    /// <summary>
    /// The ratio between the unit systems, indexed by unit type.
    /// </summary>
    static readonly double[] ratios = new double[] { 1D, 1E-3, 3.937E-2, 2D * Math.PI, 360D, 1D, 1E+3, 360E+6, 39370D, 360E+3 };

    /// <summary>
    /// Gets/Sets the unit type of the module.
    /// </summary>
    public ElvovexUnitType Type
    {
      // The double held by NumericValue is cast straight to the enum. A code that matches no
      // member still yields an enum value, so the unit-label getters below reach their default
      // branch and throw NotSupportedException.
      get { return (ElvovexUnitType)NumericValue; }
      // The unit type is stored as its integer code through NumericValue, so it passes through the
      // same path as any other numeric write of this parameter.
      set { NumericValue = (int)value; }
    }

    /// <summary>
    /// Gets if the unit system is an integer unit system.
    /// </summary>
    public bool IsInteger
    {
      // The result depends on both the valid state and the unit code: an invalid parameter reports
      // false whatever code it holds.
      get {
        // The integer/floating split relies on the enum ordering: every code above UNIT_INTERN is
        // an integer unit system. AdjustParameters uses the same comparison, so the two must stay
        // in step if the enum changes.
        if (IsValid &&
            (int)Type > (int)ElvovexUnitType.UNIT_INTERN) {
          // The unit system is valid and its code lies beyond UNIT_INTERN, so values are handled
          // as whole numbers in integer units.
          return true;
        }
        // Reached both for floating unit codes and for an invalid parameter, so false alone does
        // not mean the unit system is floating.
        return false;
      }
    }

    /// <summary>
    /// Gets the string representing the unit of a logical value.
    /// </summary>
    public string RangeUnit
    {
      // IsValid is not checked here. The label is chosen purely from the current code, and a code
      // outside the ten cases throws rather than returning an empty string.
      get
      {
        // Each branch maps one unit type to a localized length, angle or rotation label.
        // VelocityUnit, AccelerationUnit and JerkUnit follow the same ten cases with their
        // per-second variants.
        switch (Type)
        {
          case ElvovexUnitType.UNIT_MM:
            return Localizer.GetString(ElvovexUnitCode.MilliMetre);
          case ElvovexUnitType.UNIT_M:
            return Localizer.GetString(ElvovexUnitCode.Metre);
          case ElvovexUnitType.UNIT_INCH:
            return Localizer.GetString(ElvovexUnitCode.Inch);
          case ElvovexUnitType.UNIT_RAD:
            return Localizer.GetString(ElvovexUnitCode.Rad);
          case ElvovexUnitType.UNIT_GRAD:
            return Localizer.GetString(ElvovexUnitCode.Degree);
          // UNIT_INTERN is the boundary code. It is still a floating unit system, because only
          // codes strictly above it are integer.
          case ElvovexUnitType.UNIT_INTERN:
            return Localizer.GetString(ElvovexUnitCode.Rotation);
          case ElvovexUnitType.UNIT_MICRO_M_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroMetre);
          case ElvovexUnitType.UNIT_MICRO_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroDegree);
          case ElvovexUnitType.UNIT_MICRO_INCH_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroInch);
          case ElvovexUnitType.UNIT_MILLI_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MilliDegree);
          // Covers codes that are not among the ten unit types, for example a raw numeric value
          // that was never a defined enum member.
          default:
            throw new NotSupportedException();
        }
      }
    }

    /// <summary>
    /// Gets the string representing the unit of a velocity value.
    /// </summary>
    public string VelocityUnit
    {
      // Uses the same case set as RangeUnit, giving the per-second label. Adding a unit type means
      // extending all four switches, or the new type throws here.
      get
      {
        switch (Type)
        {
          case ElvovexUnitType.UNIT_MM:
            return Localizer.GetString(ElvovexUnitCode.MilliMetrePerSecond);
          case ElvovexUnitType.UNIT_M:
            return Localizer.GetString(ElvovexUnitCode.MetrePerSecond);
          case ElvovexUnitType.UNIT_INCH:
            return Localizer.GetString(ElvovexUnitCode.InchPerSecond);
          case ElvovexUnitType.UNIT_RAD:
            return Localizer.GetString(ElvovexUnitCode.RadPerSecond);
          case ElvovexUnitType.UNIT_GRAD:
            return Localizer.GetString(ElvovexUnitCode.DegreePerSecond);
          case ElvovexUnitType.UNIT_INTERN:
            return Localizer.GetString(ElvovexUnitCode.RotationPerSecond);
          case ElvovexUnitType.UNIT_MICRO_M_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroMetrePerSecond);
          case ElvovexUnitType.UNIT_MICRO_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroDegreePerSecond);
          case ElvovexUnitType.UNIT_MICRO_INCH_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroInchPerSecond);
          case ElvovexUnitType.UNIT_MILLI_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MilliDegreePerSecond);
          default:
            throw new NotSupportedException();
        }
      }
    }

    /// <summary>
    /// Gets the string representing the unit of an acceleration value.
    /// </summary>
    public string AccelerationUnit
    {
      // Gives the per-second-squared label for the same ten unit types. It has the same
      // undefined-code exception as the other unit getters.
      get
      {
        switch (Type)
        {
          case ElvovexUnitType.UNIT_MM:
            return Localizer.GetString(ElvovexUnitCode.MilliMetrePerSecond2);
          case ElvovexUnitType.UNIT_M:
            return Localizer.GetString(ElvovexUnitCode.MetrePerSecond2);
          case ElvovexUnitType.UNIT_INCH:
            return Localizer.GetString(ElvovexUnitCode.InchPerSecond2);
          case ElvovexUnitType.UNIT_RAD:
            return Localizer.GetString(ElvovexUnitCode.RadPerSecond2);
          case ElvovexUnitType.UNIT_GRAD:
            return Localizer.GetString(ElvovexUnitCode.DegreePerSecond2);
          case ElvovexUnitType.UNIT_INTERN:
            return Localizer.GetString(ElvovexUnitCode.RotationPerSecond2);
          case ElvovexUnitType.UNIT_MICRO_M_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroMetrePerSecond2);
          case ElvovexUnitType.UNIT_MICRO_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroDegreePerSecond2);
          case ElvovexUnitType.UNIT_MICRO_INCH_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroInchPerSecond2);
          case ElvovexUnitType.UNIT_MILLI_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MilliDegreePerSecond2);
          default:
            throw new NotSupportedException();
        }
      }
    }

    /// <summary>
    /// Gets the string representing the unit of a jerk value.
    /// </summary>
    public string JerkUnit
    {
      // Gives the per-second-cubed label for the same ten unit types. It has the same
      // undefined-code exception as the other unit getters.
      get
      {
        switch (Type)
        {
          case ElvovexUnitType.UNIT_MM:
            return Localizer.GetString(ElvovexUnitCode.MilliMetrePerSecond3);
          case ElvovexUnitType.UNIT_M:
            return Localizer.GetString(ElvovexUnitCode.MetrePerSecond3);
          case ElvovexUnitType.UNIT_INCH:
            return Localizer.GetString(ElvovexUnitCode.InchPerSecond3);
          case ElvovexUnitType.UNIT_RAD:
            return Localizer.GetString(ElvovexUnitCode.RadPerSecond3);
          case ElvovexUnitType.UNIT_GRAD:
            return Localizer.GetString(ElvovexUnitCode.DegreePerSecond3);
          case ElvovexUnitType.UNIT_INTERN:
            return Localizer.GetString(ElvovexUnitCode.RotationPerSecond3);
          case ElvovexUnitType.UNIT_MICRO_M_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroMetrePerSecond3);
          case ElvovexUnitType.UNIT_MICRO_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroDegreePerSecond3);
          case ElvovexUnitType.UNIT_MICRO_INCH_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MicroInchPerSecond3);
          case ElvovexUnitType.UNIT_MILLI_GRAD_INTEGER:
            return Localizer.GetString(ElvovexUnitCode.MilliDegreePerSecond3);
          default:
            throw new NotSupportedException();
        }
      }
    }

    /// <summary>
    /// Sets the numeric value and adjusts every changeable parameter, if required.
    /// </summary>
    /// <param name="value">Numeric value to set.</param>
    protected override void SetNumericValue(double value)
    {
      // Dependent parameters are adjusted only when this parameter is already valid and both the
      // current and the requested values are defined unit codes. Any other write, such as the
      // first load of an invalid parameter or an undefined code, is stored directly without
      // touching other parameters.
      if (IsValid &&
          Enum.IsDefined(typeof(ElvovexUnitType), (ElvovexUnitType)NumericValue) &&
          Enum.IsDefined(typeof(ElvovexUnitType), (ElvovexUnitType)value)) {
        // Writing the code that is already set skips the rescaling, so repeating the same unit
        // leaves every dependent value as it is.
        if (NumericValue != value) {
          // This runs before base.SetNumericValue, so NumericValue still holds the old code while
          // the conversion runs. If it throws on an Int32 overflow, the base call is never reached
          // and the old unit stays in place.
          AdjustParameters((ElvovexUnitType)NumericValue, (ElvovexUnitType)value);
        }
      }

      // Call base class method.
      base.SetNumericValue(value);
    }


    /// <summary>
    /// Adjusts all changeable parameters to match the after unit system.
    /// </summary>
    /// <param name="before">unit system before setting it.</param>
    /// <param name="after">unit system after setting it.</param>
    void AdjustParameters(ElvovexUnitType before, ElvovexUnitType after)
    {
      // New data of each parameter, set only once every value has converted.
      List<KeyValuePair<ModuleParameter, byte[]>> converted = new List<KeyValuePair<ModuleParameter, byte[]>>();
      // Get every valid parameter of 32 bit variable data type.
      foreach (ModuleParameter parameter in Configuration.FindParameters(p => ((p.Descriptor.Type == ElvovexDataType.DT_VAR32) && p.IsValid)))
      {
        // The current value is read as a double in the old unit. It is converted and re-encoded,
        // but it is written back only after every parameter has been processed.
        double value = parameter.NumericValue;
        // The unit format of the old unit depends on whether that unit is an integer system. For
        // example, a parameter whose Floating format is Ampere and whose Integer format is
        // MilliAmpere gets type1 = Ampere when the old unit is floating.
        ElvovexParamUnitFormat type1 = ((int)before > (int)ElvovexUnitType.UNIT_INTERN) ? parameter.Descriptor.Integer : parameter.Descriptor.Floating;
        // The unit format of the new unit is chosen in the same way. type1 and type2 can therefore
        // differ even for one parameter, and that difference selects the scaling branch below.
        ElvovexParamUnitFormat type2 = ((int)after > (int)ElvovexUnitType.UNIT_INTERN) ? parameter.Descriptor.Integer : parameter.Descriptor.Floating;
        // If both formats are the same kinematic kind, the value is scaled by
        // ratios[after]/ratios[before], indexed by unit code. For example, from code 0 (ratio 1)
        // to code 6 (ratio 1E+3), 2.5 becomes 2500. An SI prefix step of one level up multiplies
        // by 1E+3, two levels up by 1E+6, and the reverse steps divide. For example, 1.5 Ampere
        // becomes 1500 MilliAmpere and is encoded with Convert.ToInt32, which rounds half to even.
        // Any other pair of formats, including two identical non-kinematic formats, leaves the
        // number unchanged, but it is still re-encoded as Int32 or Single for the new unit system.
        if ((type1 == ElvovexParamUnitFormat.Range) && (type2 == ElvovexParamUnitFormat.Range) ||
            (type1 == ElvovexParamUnitFormat.Velocity) && (type2 == ElvovexParamUnitFormat.Velocity) ||
            (type1 == ElvovexParamUnitFormat.Acceleration) && (type2 == ElvovexParamUnitFormat.Acceleration) ||
            (type1 == ElvovexParamUnitFormat.Jerk) && (type2 == ElvovexParamUnitFormat.Jerk))
        {
          // --> on the same group
          value *= ratios[(int)after] / ratios[(int)before];
        }
        else if ((type1 == ElvovexParamUnitFormat.Ampere) && (type2 == ElvovexParamUnitFormat.MilliAmpere) ||
                 (type1 == ElvovexParamUnitFormat.MilliAmpere) && (type2 == ElvovexParamUnitFormat.MicroAmpere) ||
                 (type1 == ElvovexParamUnitFormat.Second) && (type2 == ElvovexParamUnitFormat.MilliSecond) ||
                 (type1 == ElvovexParamUnitFormat.MilliSecond) && (type2 == ElvovexParamUnitFormat.MicroSecond) ||
                 (type1 == ElvovexParamUnitFormat.Volt) && (type2 == ElvovexParamUnitFormat.MilliVolt) ||
                 (type1 == ElvovexParamUnitFormat.MilliVolt) && (type2 == ElvovexParamUnitFormat.MicroVolt) ||
                 (type1 == ElvovexParamUnitFormat.Ohm) && (type2 == ElvovexParamUnitFormat.MilliOhm) ||
                 (type1 == ElvovexParamUnitFormat.MilliOhm) && (type2 == ElvovexParamUnitFormat.MicroOhm) ||
                 (type1 == ElvovexParamUnitFormat.Henry) && (type2 == ElvovexParamUnitFormat.MilliHenry) ||
                 (type1 == ElvovexParamUnitFormat.MilliHenry) && (type2 == ElvovexParamUnitFormat.MicroHenry) ||
                 (type1 == ElvovexParamUnitFormat.NewtonMetrePerAmpere) && (type2 == ElvovexParamUnitFormat.MilliNewtonMetrePerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.MilliNewtonMetrePerAmpere) && (type2 == ElvovexParamUnitFormat.MicroNewtonMetrePerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.KiloHertz) && (type2 == ElvovexParamUnitFormat.Hertz) ||
                 (type1 == ElvovexParamUnitFormat.MegaHertz) && (type2 == ElvovexParamUnitFormat.KiloHertz) ||
                 (type1 == ElvovexParamUnitFormat.KiloBaud) && (type2 == ElvovexParamUnitFormat.Baud) ||
                 (type1 == ElvovexParamUnitFormat.MegaBaud) && (type2 == ElvovexParamUnitFormat.KiloBaud) ||
                 (type1 == ElvovexParamUnitFormat.KiloBit) && (type2 == ElvovexParamUnitFormat.Bit) ||
                 (type1 == ElvovexParamUnitFormat.MegaBit) && (type2 == ElvovexParamUnitFormat.KiloBit) ||
                 (type1 == ElvovexParamUnitFormat.VoltPerAmpere) && (type2 == ElvovexParamUnitFormat.MilliVoltPerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.MilliVoltPerAmpere) && (type2 == ElvovexParamUnitFormat.MicroVoltPerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.NewtonMetreSecondPerRad) && (type2 == ElvovexParamUnitFormat.MilliNewtonMetreSecondPerRad) ||
                 (type1 == ElvovexParamUnitFormat.MilliNewtonMetreSecondPerRad) && (type2 == ElvovexParamUnitFormat.MicroNewtonMetreSecondPerRad))
        {
          // --> + (1E+3)
          value *= 1E+3;
        }
        else if ((type1 == ElvovexParamUnitFormat.Ampere) && (type2 == ElvovexParamUnitFormat.MicroAmpere) ||
                 (type1 == ElvovexParamUnitFormat.Second) && (type2 == ElvovexParamUnitFormat.MicroSecond) ||
                 (type1 == ElvovexParamUnitFormat.Volt) && (type2 == ElvovexParamUnitFormat.MicroVolt) ||
                 (type1 == ElvovexParamUnitFormat.Ohm) && (type2 == ElvovexParamUnitFormat.MicroOhm) ||
                 (type1 == ElvovexParamUnitFormat.Henry) && (type2 == ElvovexParamUnitFormat.MicroHenry) ||
                 (type1 == ElvovexParamUnitFormat.NewtonMetrePerAmpere) && (type2 == ElvovexParamUnitFormat.MicroNewtonMetrePerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.MegaHertz) && (type2 == ElvovexParamUnitFormat.Hertz) ||
                 (type1 == ElvovexParamUnitFormat.MegaBaud) && (type2 == ElvovexParamUnitFormat.Baud) ||
                 (type1 == ElvovexParamUnitFormat.MegaBit) && (type2 == ElvovexParamUnitFormat.Bit) ||
                 (type1 == ElvovexParamUnitFormat.VoltPerAmpere) && (type2 == ElvovexParamUnitFormat.MicroVoltPerAmpere) ||
                 (type1 == ElvovexParamUnitFormat.NewtonMetreSecondPerRad) && (type2 == ElvovexParamUnitFormat.MicroNewtonMetreSecondPerRad))
        {
          // --> + (1E+6)
          value *= 1E+6;
        }
        else if ((type2 == ElvovexParamUnitFormat.Ampere) && (type1 == ElvovexParamUnitFormat.MilliAmpere) ||
                 (type2 == ElvovexParamUnitFormat.MilliAmpere) && (type1 == ElvovexParamUnitFormat.MicroAmpere) ||
                 (type2 == ElvovexParamUnitFormat.Second) && (type1 == ElvovexParamUnitFormat.MilliSecond) ||
                 (type2 == ElvovexParamUnitFormat.MilliSecond) && (type1 == ElvovexParamUnitFormat.MicroSecond) ||
                 (type2 == ElvovexParamUnitFormat.Volt) && (type1 == ElvovexParamUnitFormat.MilliVolt) ||
                 (type2 == ElvovexParamUnitFormat.MilliVolt) && (type1 == ElvovexParamUnitFormat.MicroVolt) ||
                 (type2 == ElvovexParamUnitFormat.Ohm) && (type1 == ElvovexParamUnitFormat.MilliOhm) ||
                 (type2 == ElvovexParamUnitFormat.MilliOhm) && (type1 == ElvovexParamUnitFormat.MicroOhm) ||
                 (type2 == ElvovexParamUnitFormat.Henry) && (type1 == ElvovexParamUnitFormat.MilliHenry) ||
                 (type2 == ElvovexParamUnitFormat.MilliHenry) && (type1 == ElvovexParamUnitFormat.MicroHenry) ||
                 (type2 == ElvovexParamUnitFormat.NewtonMetrePerAmpere) && (type1 == ElvovexParamUnitFormat.MilliNewtonMetrePerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.MilliNewtonMetrePerAmpere) && (type1 == ElvovexParamUnitFormat.MicroNewtonMetrePerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.KiloHertz) && (type1 == ElvovexParamUnitFormat.Hertz) ||
                 (type2 == ElvovexParamUnitFormat.MegaHertz) && (type1 == ElvovexParamUnitFormat.KiloHertz) ||
                 (type2 == ElvovexParamUnitFormat.KiloBaud) && (type1 == ElvovexParamUnitFormat.Baud) ||
                 (type2 == ElvovexParamUnitFormat.MegaBaud) && (type1 == ElvovexParamUnitFormat.KiloBaud) ||
                 (type2 == ElvovexParamUnitFormat.KiloBit) && (type1 == ElvovexParamUnitFormat.Bit) ||
                 (type2 == ElvovexParamUnitFormat.MegaBit) && (type1 == ElvovexParamUnitFormat.KiloBit) ||
                 (type2 == ElvovexParamUnitFormat.VoltPerAmpere) && (type1 == ElvovexParamUnitFormat.MilliVoltPerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.MilliVoltPerAmpere) && (type1 == ElvovexParamUnitFormat.MicroVoltPerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.NewtonMetreSecondPerRad) && (type1 == ElvovexParamUnitFormat.MilliNewtonMetreSecondPerRad) ||
                 (type2 == ElvovexParamUnitFormat.MilliNewtonMetreSecondPerRad) && (type1 == ElvovexParamUnitFormat.MicroNewtonMetreSecondPerRad))
        {
          // --> - (1E+3)
          value /= 1E+3;
        }
        else if ((type2 == ElvovexParamUnitFormat.Ampere) && (type1 == ElvovexParamUnitFormat.MicroAmpere) ||
                 (type2 == ElvovexParamUnitFormat.Second) && (type1 == ElvovexParamUnitFormat.MicroSecond) ||
                 (type2 == ElvovexParamUnitFormat.Volt) && (type1 == ElvovexParamUnitFormat.MicroVolt) ||
                 (type2 == ElvovexParamUnitFormat.Ohm) && (type1 == ElvovexParamUnitFormat.MicroOhm) ||
                 (type2 == ElvovexParamUnitFormat.Henry) && (type1 == ElvovexParamUnitFormat.MicroHenry) ||
                 (type2 == ElvovexParamUnitFormat.NewtonMetrePerAmpere) && (type1 == ElvovexParamUnitFormat.MicroNewtonMetrePerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.MegaHertz) && (type1 == ElvovexParamUnitFormat.Hertz) ||
                 (type2 == ElvovexParamUnitFormat.MegaBaud) && (type1 == ElvovexParamUnitFormat.Baud) ||
                 (type2 == ElvovexParamUnitFormat.MegaBit) && (type1 == ElvovexParamUnitFormat.Bit) ||
                 (type2 == ElvovexParamUnitFormat.VoltPerAmpere) && (type1 == ElvovexParamUnitFormat.MicroVoltPerAmpere) ||
                 (type2 == ElvovexParamUnitFormat.NewtonMetreSecondPerRad) && (type1 == ElvovexParamUnitFormat.MicroNewtonMetreSecondPerRad))
        {
          // --> - (1E+6)
          value /= 1E+6;
        }

        // Convert the expression to integer or single; a value out of the Int32 range throws
        // before any parameter is set.
        converted.Add(new KeyValuePair<ModuleParameter, byte[]>(parameter, ((int)after > (int)ElvovexUnitType.UNIT_INTERN) ? BitConverter.GetBytes(Convert.ToInt32(value)) : BitConverter.GetBytes(Convert.ToSingle(value))));
      }

      // Set the values.
      foreach (KeyValuePair<ModuleParameter, byte[]> item in converted)
        item.Key.Data = item.Value;
    }
  }
}
