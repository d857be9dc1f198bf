/*
 * Tests ModuleParameter and ModuleConfiguration using hand-built descriptors rather than an XML
 * specification. Descriptor fills the long constructor with neutral defaults; only the code, data
 * type, limits, unit formats, gear flag and enumeration vary. Configuration starts from an empty
 * specification, adds the unit system parameter and sets its type. The tests then add dependent
 * parameters and change the unit system or a gear ratio. They check that dependent values are
 * converted, that an overflow undoes the whole change, and that gear-dependent values are
 * rescaled.
 */
using System;
using System.IO;
using System.Text;
using Selvinex.Common;
using Selvinex.SMP;
using Selvinex.SMP.Configuration;
using Xunit;

namespace FirmwareManager.Tests.SmpConfiguration
{
	/// <summary>The rules of the SMP module configuration: a parameter's range, the unit system conversion and the gear ratio.</summary>
	public class ModuleParameterTests
	{
		/// <summary>
		/// The limits default to double.MinValue and double.MaxValue, so the range is open unless a
		/// test gives one; the enumeration defaults to an empty list.
		/// </summary>
		private static ParameterDescriptor Descriptor(SmpAdiParamCode code, SmpDataType type, double minimum = double.MinValue, double maximum = double.MaxValue,
			SmpParamUnitFormat floating = SmpParamUnitFormat.None, SmpParamUnitFormat integer = SmpParamUnitFormat.None, bool gear = false, NamedValue<double>[] enumeration = null)
		{
			return new ParameterDescriptor(code, string.Empty, string.Empty, string.Empty, type, default(SmpUserType), default(SmpUserType), default(SmpParamGroup),
				minimum, maximum, SmpParamDisplayFormat.Default, default(SmpParamRuntimeType), floating, integer, gear, SmpParamBlacklist.None,
				false, false, false, false, enumeration ?? new NamedValue<double>[0], new NumericalCondition[0]);
		}

		/// <summary>A configuration with a unit system set to <paramref name="unit"/> (an empty specification, parameters added as the program adds them).</summary>
		private static ModuleConfiguration Configuration(SmpUnitType unit)
		{
			// The <meta/> document holds no parameter tables, so only the parameters added with
			// AddParameter exist.
			var configuration = new ModuleConfiguration(new ConfigurationSpecification(new MemoryStream(Encoding.ASCII.GetBytes("<meta/>"))));
			configuration.AddParameter(Descriptor(SmpAdiParamCode.UnitSystem, SmpDataType.DT_UINT8));
			configuration.UnitSystem.Type = unit;
			return configuration;
		}

		/// <summary>
		/// 100 equals the maximum and is valid, so the limit is inclusive. 101 is above it. 2 lies
		/// within 0..100 but is not one of the listed 1 and 3, and it is also reported as
		/// OutOfRange.
		/// </summary>
		[Theory]
		[InlineData(100, false, true)]
		[InlineData(101, false, false)]
		[InlineData(2, true, false)]
		public void ValueMustLieWithinLimitsAndAmongTheListedValues(double value, bool listed, bool valid)
		{
			var enumeration = listed ? new[] { new NamedValue<double>(1, "one", "", "", ""), new NamedValue<double>(3, "three", "", "", "") } : null;
			var parameter = new ModuleParameter(Descriptor(SmpAdiParamCode.MaxCur, SmpDataType.DT_INT16, 0, 100, enumeration: enumeration), null);
			parameter.NumericValue = value;
			Assert.Equal(valid ? ModuleParameterValidity.Ok : ModuleParameterValidity.OutOfRange, parameter.Validity);
		}

		[Fact]
		public void WrongDataLengthIsReportedBeforeTheValue()
		{
			var parameter = new ModuleParameter(Descriptor(SmpAdiParamCode.MaxCur, SmpDataType.DT_UINT16), null);
			// Four bytes for an unsigned 16-bit value must be reported as WrongLength, not as a
			// bad value.
			parameter.Data = new byte[4];
			Assert.Equal(ModuleParameterValidity.WrongLength, parameter.Validity);
		}

		/// <summary>
		/// Millimetres to integer micrometres: 2.5 becomes 2500. Amperes to milliamperes: 1.5
		/// becomes 1500.
		/// </summary>
		[Theory]
		[InlineData(SmpParamUnitFormat.Range, SmpParamUnitFormat.Range, 2.5, 2500)]
		[InlineData(SmpParamUnitFormat.Ampere, SmpParamUnitFormat.MilliAmpere, 1.5, 1500)]
		public void UnitSystemChangeConvertsDependentValues(SmpParamUnitFormat floating, SmpParamUnitFormat integer, double before, double after)
		{
			var configuration = Configuration(SmpUnitType.UNIT_MM);
			// DT_VAR32 has no fixed type; the assertion below expects it to become DT_INT32 once
			// the unit system is an integer one.
			configuration.AddParameter(Descriptor(SmpAdiParamCode.MaxPosition, SmpDataType.DT_VAR32, floating: floating, integer: integer));
			var parameter = configuration.GetParameterByCode(SmpAdiParamCode.MaxPosition);
			parameter.NumericValue = before;

			configuration.UnitSystem.Type = SmpUnitType.UNIT_MICRO_M_INTEGER;

			Assert.Equal(SmpDataType.DT_INT32, parameter.ContextualDataType);
			Assert.Equal(after, parameter.NumericValue);
		}

		[Fact]
		public void UnitSystemChangeThatOverflowsLeavesEveryValueAsItWas()
		{
			var configuration = Configuration(SmpUnitType.UNIT_MM);
			configuration.AddParameter(Descriptor(SmpAdiParamCode.MinPosition, SmpDataType.DT_VAR32, floating: SmpParamUnitFormat.Range, integer: SmpParamUnitFormat.Range));
			configuration.AddParameter(Descriptor(SmpAdiParamCode.MaxPosition, SmpDataType.DT_VAR32, floating: SmpParamUnitFormat.Range, integer: SmpParamUnitFormat.Range));
			// 2.5 would convert without trouble (to 2500), so if it still reads 2.5 afterwards,
			// the whole change was undone and not only the value that overflowed.
			configuration.GetParameterByCode(SmpAdiParamCode.MinPosition).NumericValue = 2.5;
			// 3,000,000 mm are 3e9 µm, beyond the Int32 range of the integer unit system
			configuration.GetParameterByCode(SmpAdiParamCode.MaxPosition).NumericValue = 3000000;

			// ThrowsAny also accepts exception types derived from OverflowException.
			Assert.ThrowsAny<OverflowException>(() => configuration.UnitSystem.Type = SmpUnitType.UNIT_MICRO_M_INTEGER);

			// The unit system itself must also stay at millimetres after the failed change.
			Assert.Equal(SmpUnitType.UNIT_MM, configuration.UnitSystem.Type);
			Assert.Equal(2.5, configuration.GetParameterByCode(SmpAdiParamCode.MinPosition).NumericValue);
		}

		/// <summary>
		/// In millimetres, 10 at ratio 2 becomes 10 * 2 / 4 = 5 when the ratio changes to 4. In
		/// internal units, it stays 10.
		/// </summary>
		[Theory]
		[InlineData(SmpUnitType.UNIT_MM, 5)]
		[InlineData(SmpUnitType.UNIT_INTERN, 10)]
		public void GearRatioChangeRescalesGearValuesUnlessTheUnitsAreInternal(SmpUnitType unit, double expected)
		{
			var configuration = Configuration(unit);
			configuration.AddParameter(Descriptor(SmpAdiParamCode.Ratio0, SmpDataType.DT_FLOAT));
			// Only MaxVel has the gear flag, so it is the value that follows Ratio0.
			configuration.AddParameter(Descriptor(SmpAdiParamCode.MaxVel, SmpDataType.DT_FLOAT, gear: true));
			var ratio = configuration.GetParameterByCode(SmpAdiParamCode.Ratio0);
			var velocity = configuration.GetParameterByCode(SmpAdiParamCode.MaxVel);
			ratio.NumericValue = 2;
			velocity.NumericValue = 10;

			ratio.NumericValue = 4;

			// The configuration creates Ratio0 as a GearRatio, which is the type that rescales the
			// gear-dependent values.
			Assert.IsType<GearRatio>(ratio);
			Assert.Equal(expected, velocity.NumericValue);
		}
	}
}
