/*
 * Shows a 16-bit unsigned parameter in hexadecimal while storing it as the base class's decimal
 * text, so a Value of 255 is stored as "255".
 */
using System;
using System.Globalization;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt16Hex : ParameterUInt16
  {
    public ParameterUInt16Hex(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

    public override string Text
    {
      get
      {
        return string.Format(EncodedStrings.Get(-1755619793), (object) this.Value);
      }
      set
      {
        // The substring is removed first because NumberStyles.HexNumber accepts only hex digits
        // and surrounding white space.
        this.Value = ushort.Parse(value.Replace(EncodedStrings.Get(-1755612970), string.Empty), NumberStyles.HexNumber);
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
      return new ParameterUInt16Hex(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
