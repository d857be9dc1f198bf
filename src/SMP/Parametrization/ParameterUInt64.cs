/*
 * Holds an unsigned 64-bit configuration parameter as an eight-byte payload, with decimal Text and
 * a decimal Number view. Validity checks only presence and length, since every eight-byte pattern
 * is a valid ulong.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt64 : ConfigurationParameter, INumericValue
  {
    public ParameterUInt64(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_UINT64, code, read, write, group) { }

    public ulong Value
    {
      get
      {
        return BitConverter.ToUInt64(this.Data, 0);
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
        this.Value = ulong.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        if (this.Data == null)
          return ConfigurationParameter.DataValidity.NoData;
        if (this.Data.Length != 8)
          return ConfigurationParameter.DataValidity.WrongLength;
        return ConfigurationParameter.DataValidity.Ok;
      }
    }

    public decimal Number
    {
      get
      {
        // decimal covers the whole ulong range, so this conversion loses no digits.
        return (decimal) this.Value;
      }
      set
      {
        // Convert.ToUInt64 rounds fractions and throws OverflowException for negatives or values
        // above 18446744073709551615.
        this.Value = Convert.ToUInt64(value);
      }
    }

    protected override ConfigurationParameter CloneConfigurationParameter()
    {
      return new ParameterUInt64(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
