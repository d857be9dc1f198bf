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
        public override string ToString()
        {
            return Strings.WordSequence(Subject, base.ToString());
        }
    }
}
