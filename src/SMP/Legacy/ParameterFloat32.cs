/*
 * Holds a 32-bit float parameter in four bytes. Text formats the value for display using Decimals,
 * while Storage uses an invariant round-trip form. Number exposes the value as a decimal for
 * numeric use.
 */
using System;
using System.Text;
using Selvinex.Common;
using System.Globalization;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterFloat32 : ConfigurationParameter, INumericValue
    {
        #region Storage

        /// <summary>
        /// Above zero, sets a fixed number of decimal places; at zero, uses the D format string;
        /// below zero, uses the default ToString.
        /// </summary>
        public int Decimals { get; private set; }

        public float Value
        {
            get
            {
                return BitConverter.ToSingle(this.Data, 0);
            }
            set
            {
                this.Data = BitConverter.GetBytes(value);
            }
        }

        public override string Text
        {
            get
            {
                // Rounded to 6 places by Utils.RoundDouble before formatting, which hides float
                // noise in the low digits.
                float value = (float)Utils.RoundDouble(this.Value, 6);
                if (this.Decimals > 0)
                    return value.ToString(Localizer.GetString(SmpFormatStrings.F) + new string('0', this.Decimals));
                if (this.Decimals == 0)
                    return value.ToString(Localizer.GetString(SmpFormatStrings.D));
                return value.ToString();
            }
            set
            {
                // Parses in the current culture, unlike the Storage setter.
                this.Value = float.Parse(value);
            }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                if (this.Data.Length != 4)
                    return ConfigurationParameterDataValidity.WrongLength;
                // NaN and both infinities are rejected even though they fit in four bytes.
                if (float.IsNaN(this.Value) ||
                    float.IsInfinity(this.Value) ||
                    float.IsPositiveInfinity(this.Value) ||
                    float.IsNegativeInfinity(this.Value))
                    return ConfigurationParameterDataValidity.InvalidValue;
                return ConfigurationParameterDataValidity.Ok;
            }
        }

        public override string Storage
        {
            get
            {
                // "R" with invariant culture writes a string that parses back to the same float on
                // any machine.
                return this.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                this.Value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        #endregion
        #region INumericValue

        public decimal Number
        {
            get
            {
                // Convert.ToDecimal throws OverflowException for NaN, infinity or magnitudes
                // beyond decimal's range.
                return Convert.ToDecimal(this.Value);
            }
            set
            {
                this.Value = Convert.ToSingle(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            // Decimals is carried over because the constructor does not set it.
            return new ParameterFloat32(this.Code, this.Read, this.Write,
                this.Group) { Decimals = this.Decimals };
        }

        #endregion
    }
}
