using System;
using Selvinex.Common;

namespace Selvinex.SMP.Parametrization
{
	/// <summary>
	/// Represents a configuration parameter with enumerated values.
	/// </summary>
	abstract class KeyParameter : ConfigurationParameter, INumericValue
	{
		/// <summary>
		/// Key-value in a configuration parameter.
		/// </summary>
		public struct ValueKey
		{
			/// <summary>
			/// Gets or sets a value number.
			/// </summary>
			public decimal Number { get; private set; }
			/// <summary>
			/// Gets or sets a text value.
			/// </summary>
			public String Text { get; private set; }

			/// <summary>
			/// Chaining to this() is required before a struct's auto-properties can be assigned.
			/// </summary>
			internal ValueKey(decimal number, String text) : this() { Number = number; Text = text; }
		}

		/// <summary>
		/// A collection of possible values associated with a number.
		/// </summary>
		public ValueKey[] Keys { get; protected set; }

		protected KeyParameter(SmpDataType type, SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group, params Enum[] items) : base(type, code, read, write, group) {
			var list = new System.Collections.Generic.List<ValueKey>();
			// Each enum item becomes a key: its numeric value, paired with its localized name.
			foreach (Enum i in items) list.Add(new ValueKey(Convert.ToDecimal(i), Localizer.GetString(i)));
			Keys = list.ToArray();
		}

		/// <summary>
		/// Acquires the value as text.
		/// </summary>
		public override String Text
		{
			// If Number matches no key, Find returns a default ValueKey and Text is null.
			get { return Array.Find(Keys, i => i.Number == Number).Text; }
			set
			{
				// The localized key text is matched case-insensitively first. Otherwise the value
				// is parsed as a decimal number, which throws on non-numeric input; Load catches
				// that.
				if (Array.Exists(Keys, i => i.Text.Equals(value, StringComparison.InvariantCultureIgnoreCase)))
					Number = Array.Find(Keys, i => i.Text.Equals(value, StringComparison.InvariantCultureIgnoreCase)).Number;
				else
					Number = Decimal.Parse(value);
			}
		}

		/// <summary>
		/// Gets validity of the configuration parameter data.
		/// </summary>
		public override DataValidity Validity
		{
			get
			{
				// Is the data length is valid?
				if (Data == null)
					return DataValidity.NoData;
				// Length is the exact byte size the concrete type expects. Any other size is
				// rejected before Number is read.
				if (Data.Length != Length)
					return DataValidity.WrongLength;

				// Is the value is available for the parameter?
				if (!Array.Exists(Keys, i => i.Number == Number))
					return DataValidity.InvalidValue;
				return DataValidity.Ok;
			}
		}

		protected override ConfigurationParameter CloneConfigurationParameter()
		{
			KeyParameter clone = CloneKeyParameter();
			// Keys are rebuilt into a new array so the clone never shares the array with the
			// original.
			var list = new System.Collections.Generic.List<ValueKey>();
			foreach (ValueKey i in Keys) list.Add(new ValueKey(i.Number, i.Text));
			clone.Keys = list.ToArray();
			return clone;
		}
		/// <summary>
		/// Serves as a clone of the configuration parameter.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		protected abstract KeyParameter CloneKeyParameter();

		protected abstract int Length { get; }
		public abstract decimal Number { get; set; }
	}
}
