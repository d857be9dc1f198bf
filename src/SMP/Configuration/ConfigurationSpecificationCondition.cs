/*
 * Adds a parameter-code subject to a numeric condition; ToString passes the subject, then the base
 * condition's text, to Strings.WordSequence.
 */
using Selvinex;
using Selvinex.Common;


namespace Selvinex.SMP.Configuration
{
	class ConfigurationSpecificationCondition : NumericalCondition
	{
		public const SmpAdiParamCode SUBJECT_ALL = 0;

		public SmpAdiParamCode Subject
		{
			get;
			private set;
		}

		public override string ToString()
		{
			return Strings.WordSequence(Subject, base.ToString());
		}
	}
}
