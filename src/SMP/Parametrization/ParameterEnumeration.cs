/*
 * Holds an enumeration key parameter as a two-byte unsigned value, and exposes it as a decimal
 * number and as that number's string for storage.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterEnumeration : KeyParameter
  {
    public ParameterEnumeration(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group, params Enum[] items) : base(SmpDataType.DT_UINT16, code, read, write, group, items) { }

    protected override int Length
    {
      get
      {
        return 2;
      }
    }

    public override string Storage
    {
      get
      {
        return this.Number.ToString();
      }
    }

    public override decimal Number
    {
      get
      {
        return (decimal) BitConverter.ToUInt16(this.Data, 0);
      }
      set
      {
        // Convert.ToUInt16 rounds a fractional decimal to the nearest integer and throws
        // OverflowException outside 0 to 65535.
        this.Data = BitConverter.GetBytes(Convert.ToUInt16(value));
      }
    }

    protected override KeyParameter CloneKeyParameter()
    {
      return new ParameterEnumeration(this.Code, this.Read, this.Write, this.Group, new Enum[0]);
    }
  }
}
