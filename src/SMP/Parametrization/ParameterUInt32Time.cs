/*
 * Packs a time of day into a 32-bit parameter. Byte 0 is left zero, and bytes 1 to 3 hold hours,
 * minutes and seconds. Text uses a fixed TimeSpan format, while Storage keeps the raw uint as
 * decimal.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt32Time : ParameterUInt32
  {
    public ParameterUInt32Time(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

    public int Hours
    {
      get
      {
        return this.Data[1];
      }
    }

    public int Minutes
    {
      get
      {
        return this.Data[2];
      }
    }

    public int Seconds
    {
      get
      {
        return this.Data[3];
      }
    }

    public TimeSpan Time
    {
      get
      {
        return new TimeSpan(this.Hours, this.Minutes, this.Seconds);
      }
      set
      {
        // TimeSpan.Hours is only the hours component, so whole days are dropped. On a
        // little-endian machine 13:45:30 becomes the bytes 0, 13, 45, 30.
        this.Value = (uint) (value.Hours << 8 | value.Minutes << 16 | value.Seconds << 24);
      }
    }

    public override string Text
    {
      get
      {
        return this.Time.ToString(EncodedStrings.Get(-1755619825));
      }
      set
      {
        this.Time = TimeSpan.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        // The base check runs first, so the byte reads below never see a null or short payload.
        if (base.Validity != ConfigurationParameter.DataValidity.Ok)
          return base.Validity;
        if (!Selvinex.Common.Utils.IsValidTime(this.Hours, this.Minutes, this.Seconds))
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
      return new ParameterUInt32Time(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
