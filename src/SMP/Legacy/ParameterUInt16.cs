/*
 * Holds an unsigned 16-bit parameter in two bytes, with two display variants: hex text and a
 * major.minor version. In both variants Storage persists the plain decimal number through the base
 * Text, while Text handles display and parsing. All three share Value, Validity and Number.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterUInt16 : ConfigurationParameter, INumericValue
    {
        #region Storage

        public ushort Value
        {
            get
            {
                return BitConverter.ToUInt16(this.Data, 0);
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
                return this.Value.ToString();
            }
            set
            {
                // Negative or too-large text makes UInt16.Parse throw OverflowException.
                this.Value = UInt16.Parse(value);
            }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                // Every ushort value is accepted once the length is two bytes.
                if (this.Data.Length != 2)
                    return ConfigurationParameterDataValidity.WrongLength;
                return ConfigurationParameterDataValidity.Ok;
            }
        }

        #endregion
        #region INumericValue

        public decimal Number
        {
            get
            {
                return (decimal)this.Value;
            }
            set
            {
                // Rounds to even and throws OverflowException for negatives or values above 65535.
                this.Value = Convert.ToUInt16(value);
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt16(this.Code, this.Read, this.Write,
                this.Group);
        }

        #endregion
    }

    internal partial class ParameterUInt16Hex : ParameterUInt16
    {
        #region Storage

        public override string Text
        {
            get
            {
                // The format string comes from the localizer under the X4 key.
                return String.Format(Localizer.GetString(SmpFormatStrings.X4), this.Value);
            }
            set
            {
                // Only the lowercase "0x" prefix is removed before the hex parse, so "0x1A2B"
                // gives 6699.
                this.Value = UInt16.Parse(value.Replace("0x", string.Empty), System.Globalization.NumberStyles.HexNumber);
            }
        }
        public override string Storage
        {
            get
            {
                // Persists the decimal form from ParameterUInt16, so 6699 is stored as "6699", not
                // as hex.
                return base.Text;
            }
            set
            {
                // The stored decimal text is parsed by the base setter, which does not use hex.
                base.Text = value;
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt16Hex(this.Code, this.Read, this.Write,
                this.Group);
        }

        #endregion
    }

    internal partial class ParameterUInt16Version : ParameterUInt16
    {
        #region Storage

        public override string Text
        {
            get
            {
                // Display formatting is left to Smp.FormatVersion.
                return Smp.FormatVersion(this.Value);
            }
            set
            {
                var text = Version.Parse(value);
                // Packs major times 100 plus minor, so "2.5" becomes 205 and "1.23" becomes 123. A
                // result above 65535 makes Convert.ToUInt16 throw OverflowException.
                this.Value = Convert.ToUInt16((text.Major * 100) + text.Minor);
            }
        }
        public override string Storage
        {
            get
            {
                // Persists the packed number, so version 2.5 is stored as "205".
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            // Each subclass must override this again; otherwise the inherited clone would return a
            // plain ParameterUInt16.
            return new ParameterUInt16Version(this.Code, this.Read, this.Write,
                this.Group);
        }

        #endregion
    }
}
