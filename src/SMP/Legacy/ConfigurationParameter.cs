/*
 * Models one configuration parameter as a raw byte array plus fixed metadata: data type, parameter
 * code, read and write user types, and a group. Subclasses turn the bytes into text and decide
 * whether they are valid. Storage is the text form used when the value is persisted, and it falls
 * back to Text. Clone asks the subclass for a new instance carrying the same metadata, then gives
 * it its own copy of Data.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal abstract partial class ConfigurationParameter
    {
        #region Abstract

        public abstract string Text { get; set; }

        public abstract ConfigurationParameterDataValidity Validity { get; }

        #endregion
        #region Type

        public SmpDataType Type { get; private set; }
        public SmpAdiParamCode Code { get; private set; }
        public SmpUserType Read { get; private set; }
        public SmpUserType Write { get; private set; }
        public Enum Group { get; private set; }
        public byte[] Data { get; set; }
        public object Tag { get; set; }

        public override string ToString()
        {
            // Shows the value's text only when Validity is the enum's zero value; any other state
            // shows the localized name of that validity instead.
            return this.Validity == 0 ? this.Text : Localizer.GetString(this.Validity);
        }
        /// <summary>
        /// Subclasses override this when the persisted form must differ from the displayed Text.
        /// </summary>
        public virtual string Storage
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        #endregion
        #region Clone

        protected abstract ConfigurationParameter CloneConfigurationParameter();

        public ConfigurationParameter Clone()
        {
            // The subclass builds an instance with the same metadata but no data.
            ConfigurationParameter parameter = this.CloneConfigurationParameter();
            if (this.Data != null)
            {
                // The array is copied, so later writes to the clone's bytes leave the original
                // unchanged. A null Data stays null in the clone.
                parameter.Data = (byte[])this.Data.Clone();
            }
            return parameter;
        }

        #endregion
    }
}
