/*
 * Holds an unsigned 32-bit configuration parameter as a four-byte payload, with decimal Text and a
 * decimal Number view. The date and time subclasses read its bytes one by one and use this Text as
 * their Storage. They check this Validity first, so their byte reads only run on a four-byte
 * payload.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt32 : ConfigurationParameter, INumericValue
  {
    public ParameterUInt32(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_UINT32, code, read, write, group) { }

    public uint Value
    {
      get
      {
        return BitConverter.ToUInt32(this.Data, 0);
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
        this.Value = uint.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        if (this.Data == null)
          return ConfigurationParameter.DataValidity.NoData;
        if (this.Data.Length != 4)
          return ConfigurationParameter.DataValidity.WrongLength;
        return ConfigurationParameter.DataValidity.Ok;
      }
    }

    public decimal Number
    {
      get
      {
        return (decimal) this.Value;
      }
      set
      {
        // Rounds fractions and throws OverflowException below 0 or above 4294967295.
        this.Value = Convert.ToUInt32(value);
      }
    }

    protected override ConfigurationParameter CloneConfigurationParameter()
    {
      return new ParameterUInt32(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
