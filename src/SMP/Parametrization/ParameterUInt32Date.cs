/*
 * Packs a calendar date into the four bytes of a 32-bit parameter: byte 0 holds the hundreds of
 * the year, byte 1 the last two digits, byte 2 the month and byte 3 the day. Text shows the date
 * in a fixed format, while Storage keeps the raw uint as decimal.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt32Date : ParameterUInt32
  {
    public ParameterUInt32Date(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

    public int Year
    {
      get
      {
        // For 2024-03-15 the payload is 20, 24, 3, 15, so Year gives 20*100+24 = 2024.
        return this.Data[0] * 100 + this.Data[1];
      }
    }

    public int Month
    {
      get
      {
        return this.Data[2];
      }
    }

    public int Day
    {
      get
      {
        return this.Data[3];
      }
    }

    public DateTime Date
    {
      get
      {
        return new DateTime(this.Year, this.Month, this.Day);
      }
      set
      {
        // Each shift puts one field into its own byte of the uint. On little-endian machines
        // BitConverter writes the low byte first, which matches the indexes the getters read. The
        // time of day is dropped.
        this.Value = (uint) (value.Date.Year / 100 | value.Date.Year % 100 << 8 | value.Date.Month << 16 | value.Date.Day << 24);
      }
    }

    public override string Text
    {
      get
      {
        return this.Date.ToString(EncodedStrings.Get(-1755619778));
      }
      set
      {
        this.Date = DateTime.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        if (base.Validity != ConfigurationParameter.DataValidity.Ok)
          return base.Validity;
        if (!Selvinex.Common.Utils.IsValidDate(this.Year, this.Month, this.Day))
          return ConfigurationParameter.DataValidity.InvalidValue;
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
