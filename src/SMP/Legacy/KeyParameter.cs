/*
 * Base for parameters whose numeric value must be one of a fixed set of keys, each pairing a
 * number with a localized label. The keys are built from enum members in the constructor. Text
 * maps between the subclass's Number and a key label. Validity checks presence, then byte length,
 * then membership in the key set. Subclasses supply the byte length, the Number conversion and a
 * bare clone. This class then copies the keys into the clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal abstract class KeyParameter : ConfigurationParameter, INumericValue
    {
        #region Constructor

        protected KeyParameter(SmpDataType type, SmpAdiParamCode code,
            SmpUserType read, SmpUserType write, Enum group, Enum[] items)
            : base(type, code, read, write, group)
        {
            List<KeyParameterValueKey> keys = new List<KeyParameterValueKey>();
            foreach (var item in items)
            {
                // Each enum member's underlying value becomes the key number, and its localized
                // name becomes the label.
                keys.Add(new KeyParameterValueKey(Convert.ToDecimal(item), Localizer.GetString(item)));
            }
            this.Keys = keys.ToArray();
        }

        #endregion
        #region Keys

        public KeyParameterValueKey[] Keys { get; protected set; }

        #endregion
        #region ConfigurationParamter

        public override string Text
        {
            get
            {
                // Finds the first key whose number equals the current value; duplicate numbers
                // resolve to the earlier key.
                return Array.Find(this.Keys,
                    i => i.Number == this.Number).Text;
            }
            set
            {
                // Exists by text?
                string value2 = value;
                // A label match, ignoring case under invariant culture, wins over numeric parsing,
                // so a label such as "On" sets that key's number.
                if (Array.Exists(this.Keys,
                    i => i.Text.Equals(value2, StringComparison.InvariantCultureIgnoreCase)))
                {
                    this.Number = Array.Find(this.Keys,
                        i => i.Text.Equals(value2, StringComparison.InvariantCultureIgnoreCase)).Number;
                }
                else
                {
                    // Text that matches no label must parse as a decimal in the current culture,
                    // or decimal.Parse throws. A number parsed this way is not checked against the
                    // keys here; Validity reports it later.
                    this.Number = decimal.Parse(value);
                }
            }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                // These checks must run in this order, because Number reads Data and needs it
                // present and of full length.
                if (this.Data == null)
                    return ConfigurationParameterDataValidity.NoData;
                if (this.Data.Length != this.Length)
                    return ConfigurationParameterDataValidity.WrongLength;
                if (!Array.Exists(this.Keys, i => i.Number == this.Number))
                    return ConfigurationParameterDataValidity.InvalidValue;
                return ConfigurationParameterDataValidity.Ok;
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            KeyParameter parameter = this.CloneKeyParameter();
            List<KeyParameterValueKey> keys = new List<KeyParameterValueKey>();
            // The keys go into a new array so the clone does not share the original's array; Data
            // is copied by the base Clone.
            foreach (KeyParameterValueKey key in this.Keys)
            {
                keys.Add(new KeyParameterValueKey(key.Number, key.Text));
            }
            parameter.Keys = keys.ToArray();
            return parameter;

        }
        #endregion
        #region INumericValue

        /// <summary>
        /// Expected byte count of Data, which Validity compares against.
        /// </summary>
        protected abstract int Length { get; }
        public abstract decimal Number { get; set; }

        protected abstract KeyParameter CloneKeyParameter();

        #endregion
    }
}
