/*
 * Checks the validity rules and text conversions of the Parametrization parameter classes. Each
 * test takes a fresh parameter from a new RobustConfiguration catalogue by its code. It then sets
 * one representation (Data, Value, Number, Text, Storage or Date) and reads back Validity or
 * another representation. The test that depends on culture changes the thread culture and restores
 * it in finally.
 */
using System;
using System.Globalization;
using System.Threading;
using Selvinex.Common;
using Selvinex.SMP;
using Selvinex.SMP.Parametrization;
using Xunit;
using DataValidity = Selvinex.SMP.Parametrization.ConfigurationParameter.DataValidity;

namespace FirmwareManager.Tests.SmpConfiguration
{
	/// <summary>The range, length and format rules of the Parametrization parameters (as the RobustConfiguration catalogue builds them).</summary>
	public class ConfigurationParameterTests
	{
		/// <summary>
		/// A new catalogue on each call keeps one test's changes out of another; the cast throws if
		/// the catalogue maps the code to another class.
		/// </summary>
		private static T Parameter<T>(SmpAdiParamCode code) where T : ConfigurationParameter => (T)new RobustConfiguration().CloneParameter(code);

		[Fact]
		public void UInt16RejectsWrongLengths()
		{
			var parameter = Parameter<ParameterUInt16>(SmpAdiParamCode.ErrorLine);
			// Three bytes for a 16-bit value, which needs exactly two.
			parameter.Data = new byte[3];
			Assert.Equal(DataValidity.WrongLength, parameter.Validity);
		}

		[Fact]
		public void Float32RejectsValuesThatAreNotFinite()
		{
			var parameter = Parameter<ParameterFloat32>(SmpAdiParamCode.ActTempBoard1);
			parameter.Value = float.NaN;
			Assert.Equal(DataValidity.InvalidValue, parameter.Validity);
		}

		[Fact]
		public void Float32StorageIsReadTheSameWhateverTheUserCulture()
		{
			var previous = Thread.CurrentThread.CurrentCulture;
			// de-DE uses a comma as the decimal separator, so a culture-dependent parse of "1.5"
			// would not give 1.5; Storage must be read the same in every culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try {
				var parameter = Parameter<ParameterFloat32>(SmpAdiParamCode.ActTempBoard1);
				parameter.Storage = "1.5";
				Assert.Equal(1.5f, parameter.Value);
			}
			finally {
				Thread.CurrentThread.CurrentCulture = previous;
			}
		}

		/// <summary>
		/// UNIT_INCH is in the parameter's list; the value cast from 10 is expected not to be.
		/// </summary>
		[Theory]
		[InlineData(SmpUnitType.UNIT_INCH, true)]
		[InlineData((SmpUnitType)10, false)]
		public void EnumerationAcceptsOnlyItsListedValues(SmpUnitType value, bool listed)
		{
			var parameter = Parameter<ParameterEnumeration>(SmpAdiParamCode.UnitSystem);
			parameter.Number = (decimal)value;
			Assert.Equal(listed ? DataValidity.Ok : DataValidity.InvalidValue, parameter.Validity);
		}

		[Fact]
		public void EnumerationTextSelectsTheValueByItsName()
		{
			var parameter = Parameter<ParameterEnumeration>(SmpAdiParamCode.UnitSystem);
			// Upper-casing the localized name shows that matching by name ignores case.
			parameter.Text = Localizer.GetString(SmpUnitType.UNIT_GRAD).ToUpperInvariant();
			Assert.Equal((decimal)SmpUnitType.UNIT_GRAD, parameter.Number);
		}

		[Fact]
		public void VersionTextPacksMajorAndMinor()
		{
			var parameter = Parameter<ParameterUInt16Version>(SmpAdiParamCode.SwVersionMain);
			// "2.5" packs as major times 100 plus minor: 2 * 100 + 5 = 205, which shows as "2.05"
			// with a two-digit minor.
			parameter.Text = "2.5";
			Assert.Equal(205, parameter.Value);
			Assert.Equal("2.05", parameter.Text);
		}

		[Fact]
		public void MacAddressLivesInTheTopSixBytes()
		{
			var parameter = Parameter<ParameterUInt64Mac>(SmpAdiParamCode.MACAddr);
			// Twelve hex digits without separators are accepted and shifted into the top six bytes
			// of the 64-bit value.
			parameter.Text = "001122334455";
			Assert.Equal("0x0011223344550000", parameter.Storage);
			Assert.Equal("00:11:22:33:44:55", parameter.Text);
			// the text it shows is taken back as it is
			parameter.Text = parameter.Text;
			Assert.Equal("0x0011223344550000", parameter.Storage);
		}

		[Fact]
		public void DateKeepsCenturyYearMonthDayAndRejectsImpossibleDays()
		{
			var parameter = Parameter<ParameterUInt32Date>(SmpAdiParamCode.DateSWMain);
			// The date is stored as one byte each for century, year in the century, month and day.
			parameter.Date = new DateTime(2024, 3, 15);
			Assert.Equal(new byte[] { 20, 24, 3, 15 }, parameter.Data);
			// February 30 does not exist, so these bytes make the value invalid.
			parameter.Data = new byte[] { 20, 24, 2, 30 };
			Assert.Equal(DataValidity.InvalidValue, parameter.Validity);
		}
	}
}
