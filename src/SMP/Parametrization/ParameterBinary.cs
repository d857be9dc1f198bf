using System;
using Selvinex.Common;

namespace Selvinex.SMP.Parametrization
{
	/// <summary>
	/// Represents a configuration parameter with the <see cref="Smp.Standard.Binary"/> standard.
	/// </summary>
	internal partial class ParameterBinary : ConfigurationParameter
	{
		public ParameterBinary(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_BINARY, code, read, write, group) { }

		/// <summary>
		/// Gets or sets the value as text.
		/// </summary>
		public override String Text
		{
			// Produces dash-separated hex pairs such as "0A-FF". Throws if Data is null.
			get { return BitConverter.ToString(Data); }
			set { Data = Bytes.Parse(value); }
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
			// Data is not copied here; Clone copies it.
			return new ParameterBinary(Code, Read, Write, Group);
		}
	}
}
