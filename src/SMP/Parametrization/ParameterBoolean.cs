/*
 * Stores a boolean key parameter as a one-byte payload. It converts that byte to and from the
 * lowercase text "true" or "false" used for storage, and to and from 0 or 1 for the numeric form.
 * The base receives the No and Yes value codes as its items.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterBoolean : KeyParameter
  {
    public ParameterBoolean(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(SmpDataType.DT_BOOL, code, read, write, group, ParameterBooleanValueCode.No, ParameterBooleanValueCode.Yes) { }

    public bool Value
    {
      get
      {
        return BitConverter.ToBoolean(this.Data, 0);
      }
      set
      {
        this.Data = BitConverter.GetBytes(value);
      }
    }

    protected override int Length
    {
      get
      {
        return 1;
      }
    }

    public override string Storage
    {
      get
      {
        return this.Value.ToString().ToLower();
      }
      set
      {
        // bool.Parse ignores letter case, so "True" read back from storage still parses.
        this.Value = bool.Parse(value);
      }
    }

    public override decimal Number
    {
      get
      {
        return Convert.ToDecimal(this.Value);
      }
      set
      {
        this.Value = Convert.ToBoolean(value);
      }
    }

    protected override KeyParameter CloneKeyParameter()
    {
      return new ParameterBoolean(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
