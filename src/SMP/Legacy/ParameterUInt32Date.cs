/*
 * Reads the parent's 4-byte integer as a date packed one byte per field, with century, two-digit
 * year, month and day in Data[0] to Data[3]. Text shows and parses a DateTime, while Storage keeps
 * the inherited decimal text of the packed integer.
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// SMP Parameter beinhaltet eine Datum in folgendem Format:
    /// 
    /// |CENTURY|YEAR|MONTH|DAY|
    /// 
    /// D.h. Jahrhundert, Jahr, Month und Day je 1 Byte
    /// </summary>
    partial class ParameterUInt32Date : ParameterUInt32
    {
        public int Year { get { return Data[0] * 100 + Data[1]; } }
        public int Month { get { return Data[2]; } }
        public int Day { get { return Data[3]; } }
        /// <summary>
        /// The setter puts the century in the low byte. For example, 2024-03-15 gives 20 |
        /// 24&lt;&lt;8 | 3&lt;&lt;16 | 15&lt;&lt;24 = 251861012, which BitConverter writes as
        /// [20,24,3,15] on a little-endian machine, so Year reads back as 20*100+24.
        /// </summary>
        public DateTime Date { get { return new DateTime(Year, Month, Day); } set { Value = (uint)((value.Date.Year / 100) | ((value.Date.Year % 100) << 8) | (value.Date.Month << 16) | (value.Date.Day << 24)); } }

        public override string Text
        {
            get { return Date.ToString(g.S.A.cd(2054005075)); }
            set { Date = DateTime.Parse(value); }
        }

        public override ConfigurationParameterDataValidity Validity
        {
            get
            {
                // The base null and length checks run first, so the Data indexing in Year, Month
                // and Day stays inside a 4-byte array.
                if (base.Validity != ConfigurationParameterDataValidity.Ok) return base.Validity;
                if (!Utils.IsValidDate(Year, Month, Day)) return ConfigurationParameterDataValidity.InvalidValue;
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
            return new ParameterUInt32Date(this.Code, this.Read, this.Write, this.Group);
        }
    }
}
