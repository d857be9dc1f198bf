/*
 * Shows a 16-bit unsigned parameter as a version through SmpProtocol.FormatVersion, while storing
 * it as the base class's decimal text.
 */
using System;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterUInt16Version : ParameterUInt16
  {
    public ParameterUInt16Version(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : base(code, read, write, group) { }

    public override string Text
    {
      get
      {
        return SmpProtocol.FormatVersion(this.Value);
      }
      set
      {
        Version version = Version.Parse(value);
        // Packs the version as major*100+minor, so "2.15" becomes 215. Version.Parse needs at
        // least two components, and a result above 65535 throws OverflowException.
        this.Value = Convert.ToUInt16(version.Major * 100 + version.Minor);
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
      return new ParameterUInt16Version(this.Code, this.Read, this.Write, this.Group);
    }
  }
}
