/*
 * Saves configuration files to temporary paths, loads them back and compares the parameter values,
 * the file type and the checksum. One test covers the Parametrization format (ConfigurationFile),
 * and two cover the module format (ModuleConfiguration). The module tests skip the XML tables of
 * ConfigurationSpecification: they build it from an empty <meta/> document and then set its
 * Descriptors through reflection, so LoadParameters matches the saved parameters against a known
 * list. Every test deletes its file in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Selvinex.Flash;
using Selvinex.SMP;
using Selvinex.SMP.Configuration;
using Selvinex.SMP.Parametrization;
using Xunit;

namespace FirmwareManager.Tests.SmpConfiguration
{
	/// <summary>The configuration files: what Save writes, Load reads back, values and checksum alike.</summary>
	public class ConfigurationFileTests
	{
		/// <summary>
		/// The "N" form of a new Guid gives each call its own file name, so tests running at the
		/// same time never share a file.
		/// </summary>
		private static string TempFile() => Path.Combine(Path.GetTempPath(), "configuration-" + Guid.NewGuid().ToString("N") + ".cfg");

		[Fact]
		public void ParametrizationFileReadsBackWhatSaveWrote()
		{
			// Parameters are cloned from the catalogue, so each one is the class the catalogue
			// assigns to its code; a cast below throws if the catalogue uses another class.
			var database = new RobustConfiguration();
			var serial = (ParameterUInt32)database.CloneParameter(SmpAdiParamCode.SerialDevice);
			serial.Value = 123456;
			var gripper = (ParameterBoolean)database.CloneParameter(SmpAdiParamCode.IsGripper);
			gripper.Value = true;
			var unit = (ParameterEnumeration)database.CloneParameter(SmpAdiParamCode.UnitSystem);
			// The enumeration is set through its numeric Number; the assertion below expects
			// UNIT_INCH to be stored as the text "2".
			unit.Number = (decimal)SmpUnitType.UNIT_INCH;
			var mac = (ParameterUInt64Mac)database.CloneParameter(SmpAdiParamCode.MACAddr);
			// The six MAC bytes sit above two zero bytes, and Storage shows the value as 0x with
			// sixteen hex digits.
			mac.Value = 0x0011223344550000;
			var file = TempFile();
			try {
				ConfigurationFile.Save(file, SmpSwType.PTA, ConfigurationFile.FORMAT_VERSION, 205, 110, new ConfigurationParameter[] { serial, gripper, unit, mac }, "secret");
				ConfigurationFile.FileHeader header;
				ConfigurationParameter[] loaded;
				SixSettings flash;
				uint checksum;
				ConfigurationFile.Load(file, out header, out loaded, out flash, out checksum);

				// The checksum that Load reports must equal the one in the header it read, or the
				// file would not round-trip.
				Assert.Equal(header.Checksum, checksum);
				Assert.Equal(ConfigurationFile.FileType.SetConfig, header.Type);
				// Values are compared as their Storage text, in the order of this code list;
				// Single throws if a code was loaded zero times or twice.
				Assert.Equal(new[] { "123456", "true", "2", "0x0011223344550000" },
					new[] { SmpAdiParamCode.SerialDevice, SmpAdiParamCode.IsGripper, SmpAdiParamCode.UnitSystem, SmpAdiParamCode.MACAddr }
						.Select(code => loaded.Single(p => p.Code == code).Storage));
				// a parameter that read back valid carries the empty tag, not the raw text
				Assert.All(loaded, p => Assert.Equal(string.Empty, p.Tag));
			}
			finally {
				// This runs even when an assertion throws, so no temporary file is left behind.
				File.Delete(file);
			}
		}

		[Fact]
		public void ModuleConfigurationFileReadsBackWhatSaveParametersWrote()
		{
			// One descriptor of each kind: float, unsigned 16-bit, boolean and string.
			var descriptors = new[] {
				new ParameterDescriptor(SmpAdiParamCode.MaxCur, SmpDataType.DT_FLOAT),
				new ParameterDescriptor(SmpAdiParamCode.ErrorLine, SmpDataType.DT_UINT16),
				new ParameterDescriptor(SmpAdiParamCode.IsGripper, SmpDataType.DT_BOOL),
				new ParameterDescriptor(SmpAdiParamCode.ModuleType, SmpDataType.DT_STRING),
			};
			var written = descriptors.Select(d => new ModuleParameter(d, null)).ToArray();
			written[0].NumericValue = 2.5;
			written[1].NumericValue = 1234;
			written[2].NumericValue = 1;
			written[3].TextValue = "E-Drive";
			// the specification's tables come from XML whose names are hidden strings; its descriptors are set directly
			var specification = new ConfigurationSpecification(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("<meta/>")));
			// Descriptors is replaced by reflection, so the specification lists exactly the four
			// descriptors that were written.
			typeof(ConfigurationSpecification).GetProperty("Descriptors").SetValue(specification, descriptors);
			var file = TempFile();
			try {
				ModuleConfiguration.SaveParameters(file, written, SmpSwType.PTA, 205, 110, "secret");
				ModuleConfigurationFileHeader header;
				SixSettings flash;
				uint checksum;
				var loaded = ModuleConfiguration.LoadParameters(specification, file, out header, out flash, out checksum);

				Assert.Equal(header.Checksum, checksum);
				// The loaded parameters come back in descriptor order, so one sequence comparison
				// checks both the codes and their order.
				Assert.Equal(descriptors.Select(d => d.Code), loaded.Select(p => p.Descriptor.Code));
				// The boolean reads back as the number 1 and the integer as 1234; all three are
				// compared as doubles.
				Assert.Equal(new[] { 2.5, 1234, 1 }, loaded.Take(3).Select(p => p.NumericValue));
				Assert.Equal("E-Drive", loaded[3].TextValue);
			}
			finally {
				File.Delete(file);
			}
		}

		[Fact]
		public void ModuleConfigurationFileLeavesOutAValueThatDoesNotParse()
		{
			// The saved parameter is typed as a string holding "high", while the specification
			// below declares MaxCur a float, so the value cannot be parsed on load.
			var written = new ModuleParameter(new ParameterDescriptor(SmpAdiParamCode.MaxCur, SmpDataType.DT_STRING), null);
			written.TextValue = "high";
			var specification = new ConfigurationSpecification(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("<meta/>")));
			typeof(ConfigurationSpecification).GetProperty("Descriptors").SetValue(specification, new[] { new ParameterDescriptor(SmpAdiParamCode.MaxCur, SmpDataType.DT_FLOAT) });
			var file = TempFile();
			try {
				// Saved with a null password, as opposed to "secret" in the other tests.
				ModuleConfiguration.SaveParameters(file, new[] { written }, SmpSwType.PTA, 205, 110, null);
				// the module's current value is not overwritten with a default
				Assert.Empty(ModuleConfiguration.LoadParameters(specification, file));
			}
			finally {
				File.Delete(file);
			}
		}
	}
}
