/*
 * Holds an unsigned 16-bit configuration parameter as a two-byte payload, with Text as the plain
 * decimal string and Number as a decimal view. The hex and version subclasses override Text but
 * use this decimal form as their Storage.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt16 : ConfigurationParameter, INumericValue
  {
    public ParameterUInt16(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_UINT16, code, read, write, group) { }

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
        this.Value = ushort.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        if (this.Data == null)
          return ConfigurationParameter.DataValidity.NoData;
        // Any two-byte payload is accepted, because every bit pattern is a valid ushort.
        if (this.Data.Length != 2)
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
        // Rounds fractions, and throws OverflowException for negatives or values above 65535.
        this.Value = Convert.ToUInt16(value);
      }
    }

    protected override ConfigurationParameter CloneConfigurationParameter()
    {
      return new ParameterUInt16(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
