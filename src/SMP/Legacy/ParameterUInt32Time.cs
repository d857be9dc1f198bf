/*
 * Reads the parent's 4-byte integer as a time of day, with Data[0] left zero and hours, minutes
 * and seconds in Data[1] to Data[3]. Text works through a TimeSpan, while Storage keeps the
 * inherited decimal text of the packed integer.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet ein Zeit in folgendem Format:
    /// 
    /// |0|HOURS|MINUTES|SECONDS|
    /// 
    /// D.h. Hours, Minutes und Seconds je 1 Byte
    /// </summary>
    partial class ParameterUInt32Time : ParameterUInt32
    {
        public int Hours { get { return Data[1]; } }
        public int Minutes { get { return Data[2]; } }
        public int Seconds { get { return Data[3]; } }
        /// <summary>
        /// Only the Hours, Minutes and Seconds components are packed, so the days and fractions of
        /// a TimeSpan are dropped. For example, 13:45:30 gives 13&lt;&lt;8 | 45&lt;&lt;16 |
        /// 30&lt;&lt;24 = 506268928, stored as [0,13,45,30].
        /// </summary>
        public TimeSpan Time { get { return new TimeSpan(Hours, Minutes, Seconds); } set { Value = (uint)((value.Hours << 8) | (value.Minutes << 16) | (value.Seconds << 24)); } }

        public override string Text
        {
            get { return Time.ToString(g.S.A.cd(2054005056)); }
            set { Time = TimeSpan.Parse(value); }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                // The base length check runs first, so Hours, Minutes and Seconds only ever index
                // a 4-byte array.
                if (base.Validity != ConfigurationParameterDataValidity.Ok) return base.Validity;
                if (!Utils.IsValidTime(Hours, Minutes, Seconds)) return ConfigurationParameterDataValidity.InvalidValue;
                return base.Validity;
            }
        }

        public override string Storage
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        protected override ConfigurationParameter CloneConfigurationParameter()
        {
            return new ParameterUInt32Time(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
