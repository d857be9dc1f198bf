using System;
using Selvinex.Common;


namespace Selvinex.SMP.Configuration
{
	class GearRatio : ModuleParameter
	{
		// Codes of parameters that define the combined ratio.
		public const SmpAdiParamCode PARAMETER_CODE_RATIO_1 = SmpAdiParamCode.Ratio0;
		public const SmpAdiParamCode PARAMETER_CODE_RATIO_2 = SmpAdiParamCode.Ratio1;

		/// <summary>
		/// When the ratio changes, gear-dependent values are scaled by old/new; for example going
		/// from 2 to 4 halves them. This runs before the base call, so the old value can still be
		/// read.
		/// </summary>
		protected override void SetNumericValue(double value)
		{
			// If the ratio parameter is modified, all parameters that are affected by it must be adjusted.
			// Adjusting affected parameters only makes sense if the configuration does not use the internal unit system
			// and if the ratio parameter had already been defined.
			if (this.IsValid && this.NumericValue > 0 && value > 0 && this.NumericValue != value && !this.IsIrrelevant)
				if (this.Configuration != null && (!this.Configuration.UnitSystem.IsValid || this.Configuration.UnitSystem.Type != SmpUnitType.UNIT_INTERN))
					this.AdjustParameters(this.NumericValue, value);

			base.SetNumericValue(value);
		}

		private void AdjustParameters(double before, double after)
		{
			Array.ForEach(this.Configuration.FindParameters(i => i.Descriptor.Gear && i.IsNumeric && i.IsValid), i => i.NumericValue *= before / after);
		}
	}
}
