/*
 * Holds a four-byte single-precision configuration parameter. Text follows the current culture and
 * is shaped by Decimals, while Storage goes through the invariant culture both ways. Validity
 * rejects a missing payload, a payload that is not four bytes long, and non-finite values. Cloning
 * copies Decimals separately because the short constructor sets it to -1.
 */
using System;
using System.Globalization;

namespace Selvinex.SMP.Parametrization
{
  internal partial class ParameterFloat32 : ConfigurationParameter, INumericValue
  {
    /// <summary>
    /// A Decimals of -1 selects the unformatted last branch of Text.
    /// </summary>
    public ParameterFloat32(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group) : this(code, read, write, group, -1) { }
    public ParameterFloat32(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group, int decimals) : base(SmpDataType.DT_FLOAT, code, read, write, group) { Decimals = decimals; }

    private int decimals;

    public int Decimals
    {
      get
      {
        return this.decimals;
      }
      private set
      {
        this.decimals = value;
      }
    }

    public float Value
    {
      get
      {
        return BitConverter.ToSingle(this.Data, 0);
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
        // Every branch below formats this rounded copy, never the raw Value.
        float rounded = (float) Selvinex.Common.Utils.RoundDouble(this.Value, 6);
        if (this.Decimals > 0)
          return rounded.ToString(EncodedStrings.Get(-1755619385) + new string('0', this.Decimals));
        if (this.Decimals == 0)
          return rounded.ToString(EncodedStrings.Get(-1755618060));
        return rounded.ToString();
      }
      set
      {
        this.Value = float.Parse(value);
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
        if (float.IsNaN(this.Value) || float.IsInfinity(this.Value) || float.IsPositiveInfinity(this.Value) || float.IsNegativeInfinity(this.Value))
          return ConfigurationParameter.DataValidity.InvalidValue;
        return ConfigurationParameter.DataValidity.Ok;
      }
    }

    public override string Storage
    {
      get
      {
        // The invariant culture keeps the decimal separator independent of the user's locale, and
        // the setter parses the same way.
        return this.Value.ToString(EncodedStrings.Get(-1755619364), (IFormatProvider) CultureInfo.InvariantCulture);
      }
      set
      {
        this.Value = float.Parse(value, (IFormatProvider) CultureInfo.InvariantCulture);
      }
    }

    public decimal Number
    {
      get
      {
        // Convert.ToDecimal throws OverflowException for NaN or infinity, which Validity reports
        // as InvalidValue.
        return Convert.ToDecimal(this.Value);
      }
      set
      {
        this.Value = Convert.ToSingle(value);
      }
    }

    protected override ConfigurationParameter CloneConfigurationParameter()
    {
      ParameterFloat32 clone = new ParameterFloat32(this.Code, this.Read, this.Write, this.Group);
      clone.Decimals = this.Decimals;
      return clone;
    }
  }
}
