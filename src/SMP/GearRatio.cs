/*
 * When the gear ratio changes, rescales the configuration's gear-dependent parameters to keep them
 * consistent.
 */
using System;

namespace Selvinex.SMP
{
    internal class GearRatio : ModuleParameter
    {
        public const SmpAdiParamCode PARAMETER_CODE_RATIO_1 = SmpAdiParamCode.Ratio0;
        public const SmpAdiParamCode PARAMETER_CODE_RATIO_2 = SmpAdiParamCode.Ratio1;
        public GearRatio(ParameterDescriptor descriptor, ModuleConfiguration configuration)
            : base(descriptor, configuration)
        {
        }
        protected override void SetNumericValue(double value)
        {
            // Rescaling needs a change between two positive values on a valid, relevant ratio
            // outside the intern unit system. It runs before the base setter, while NumericValue
            // still holds the old ratio; a change from 2 to 4 turns a gear parameter of 100 into
            // 50.
            if (IsValid && NumericValue > 0 && value > 0 && NumericValue != value && !IsIrrelevant)
                if (!(Configuration != null && Configuration.UnitSystem.IsValid && Configuration.UnitSystem.Type == SmpUnitType.UNIT_INTERN)) AdjustParameters(NumericValue, value);
            base.SetNumericValue(value);
        }
        private void AdjustParameters(double before, double after)
        {
            if (Configuration == null) return;
            foreach (ModuleParameter i in Configuration.FindParameters(i => { return i.Descriptor.Gear && i.IsNumeric && i.IsValid; })) i.NumericValue *= before / after;
        }
    }
}
