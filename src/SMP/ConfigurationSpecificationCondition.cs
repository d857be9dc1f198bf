namespace Selvinex.SMP
{
    using Common;

    internal class ConfigurationSpecificationCondition : NumericalCondition
    {
        public SmpAdiParamCode Subject
        {
            get;
            private set;
        }
        /// <summary>
        /// A zero subject stands for every parameter rather than one particular code.
        /// </summary>
        public const SmpAdiParamCode SUBJECT_ALL = 0;
        /// <summary>
        /// The condition tests the value of the reference parameter; when it matches, the subject
        /// is irrelevant.
        /// </summary>
        public ConfigurationSpecificationCondition(SmpAdiParamCode reference, SmpAdiParamCode subject, NumericalConditionComparisonType comparison, double[] values)
            : base(reference, comparison, values)
        {
            Subject = subject;
        }
        public override string ToString()
        {
            return Strings.WordSequence(Subject, base.ToString());
        }
    }
}
