/*
 * Holds a signed 16-bit configuration parameter as a two-byte payload. Text prints and parses in
 * the current culture, and Number gives a decimal view. Validity checks only presence and length,
 * since every two-byte pattern is a legal short.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterInt16 : ConfigurationParameter, INumericValue
  {
    public ParameterInt16(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_INT16, code, read, write, group) { }

    public short Value
    {
      get
      {
        return BitConverter.ToInt16(this.Data, 0);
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
        this.Value = short.Parse(value);
      }
    }

    public override ConfigurationParameter.DataValidity Validity
    {
      get
      {
        if (this.Data == null)
          return ConfigurationParameter.DataValidity.NoData;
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
        // Convert.ToInt16 rounds fractions to the nearest integer, ties to even, and throws
        // OverflowException outside -32768 to 32767.
        this.Value = Convert.ToInt16(value);
      }
    }

    protected override ConfigurationParameter CloneConfigurationParameter()
    {
      return new ParameterInt16(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
