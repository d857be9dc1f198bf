using System;

namespace Selvinex.SMP.Parametrization
{
	/// <summary>
	/// Represents a configuration parameter with the <see cref="Smp.Standard.Ascii"/> standard.
	/// </summary>
	internal partial class ParameterAsciiString : ConfigurationParameter
	{
		public ParameterAsciiString(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_STRING, code, read, write, group) { }

		/// <summary>
		/// Gets or sets the value as text.
		/// </summary>
		public override String Text
		{
			// Throws if Data is null; ToString checks Validity first to avoid that.
			get { return System.Text.Encoding.ASCII.GetString(Data); }
			// Non-ASCII characters are replaced during encoding, so the text may not round-trip.
			set { Data = System.Text.Encoding.ASCII.GetBytes(value); }
		}

		/// <summary>
		/// Gets validity of the configuration parameter data.
		/// </summary>
		public override DataValidity Validity
		{
			get
			{
				// Is the data length is valid?
				return (Data != null) ? DataValidity.Ok : DataValidity.NoData;
			}
		}

		protected override ConfigurationParameter CloneConfigurationParameter()
		{
			// Only the descriptive fields are copied; Clone copies Data.
			return new ParameterAsciiString(Code, Read, Write, Group);
		}
	}
}
