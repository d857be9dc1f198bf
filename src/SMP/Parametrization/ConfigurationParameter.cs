using System;
using Selvinex.Common;

namespace Selvinex.SMP.Parametrization
{
	abstract partial class ConfigurationParameter
	{
		protected ConfigurationParameter(SmpDataType type, SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group)
		{
			Type = type; Code = code; Read = read; Write = write; Group = group;
		}

		/// <summary>
		/// Configuration parameter validity.
		/// </summary>
		public enum DataValidity
		{
			/// <summary>
			/// Configuration parameter value is valid and present.
			/// </summary>
			Ok = 0,
			/// <summary>
			/// No configuration parameter value.
			/// </summary>
			NoData = 1,
			/// <summary>
			/// Configuration parameter value has wrong data length.
			/// </summary>
			WrongLength = 2,
			/// <summary>
			/// Configuration parameter contains invalid data.
			/// </summary>
			InvalidValue = 3
		}

		/// <summary>
		/// Configuration standard.
		/// </summary>
		public SmpDataType Type
		{
			get; private set;
		}
		/// <summary>
		/// Configuration parameter code used in the controller.
		/// </summary>
		public SmpAdiParamCode Code
		{
			get; private set;
		}
		/// <summary>
		/// Lowest allowed read user level.
		/// </summary>
		public SmpUserType Read
		{
			get; private set;
		}
		/// <summary>
		/// Lowest allowed write user level.
		/// </summary>
		public SmpUserType Write
		{
			get; private set;
		}
		/// <summary>
		/// Visible value name for the SMP Manager.
		/// </summary>
		public Enum Group
		{
			get; private set;
		}

		/// <summary>
		/// Configuration parameter value in a binary form.
		/// </summary>
		public Byte[] Data
		{
			get;
			set;
		}
		/// <summary>
		/// Displayed value in the SMP Manager.
		/// </summary>
		public abstract String Text
		{
			get;
			set;
		}
		/// <summary>
		/// Original value in the device's report.
		/// </summary>
		public object Tag
		{
			get;
			set;
		}

		/// <summary>
		/// Gets validity of the configuration parameter data.
		/// </summary>
		public abstract DataValidity Validity
		{
			get;
		}

		/// <summary>
		/// Acquires an actual value written by the user.
		/// </summary>
		public virtual String Storage
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override String ToString()
		{
			// An invalid parameter shows its localized validity state instead of text, so Text is
			// never evaluated on missing data.
			return (Validity != DataValidity.Ok) ? Localizer.GetString(Validity) : Text;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public ConfigurationParameter Clone()
		{
			// Subclasses copy only the descriptive fields. Data is deep-copied here so that the
			// clone and the original never share a byte array.
			ConfigurationParameter clone = CloneConfigurationParameter();
			if (Data != null)
				clone.Data = (Byte[])Data.Clone();

			return clone;
		}
		/// <summary>
		/// Serves as a clone of the configuration parameter.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		protected abstract ConfigurationParameter CloneConfigurationParameter();
	}
}
