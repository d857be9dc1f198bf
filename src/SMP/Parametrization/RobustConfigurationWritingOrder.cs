using System;
using System.Collections.Generic;
using SmpAdiHeaderInterface;

namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// The RobustConfigurationWritingOrder class is a comparer used to sort configuration parameters
    /// in right order in order to minimize parameter changes notifications, which would be required
    /// if they were sorted by code, for example.
    /// </summary>
    internal class RobustConfigurationWritingOrder : IComparer<ConfigurationParameter>
    {
        /// <summary>
        /// The position in this array is the writing order. Parameters listed earlier are written
        /// before later ones, so moving an entry changes the write sequence.
        /// </summary>
        private static readonly SmpAdiParamCode[] writingFirst = new[]
        {
            SmpAdiParamCode.User,
            SmpAdiParamCode.UnitSystem,
            SmpAdiParamCode.Ratio0,
            SmpAdiParamCode.Ratio1,
            SmpAdiParamCode.PosSystemMount,
            SmpAdiParamCode.LastError19,
            SmpAdiParamCode.LastError0,
            SmpAdiParamCode.MaxMeasureCurrent, SmpAdiParamCode.MaxCur, SmpAdiParamCode.NomCur,
            SmpAdiParamCode.MotorMaxVolt, SmpAdiParamCode.MotorMinVolt,
            SmpAdiParamCode.LogicMaxVolt, SmpAdiParamCode.LogicMinVolt,
            SmpAdiParamCode.MaxPosition, SmpAdiParamCode.MinPosition,
            SmpAdiParamCode.MaxTempBoard1, SmpAdiParamCode.MinTempBoard1,
            SmpAdiParamCode.MaxTempMotor, SmpAdiParamCode.MinTempMotor,
            SmpAdiParamCode.MaxTempBoard2, SmpAdiParamCode.MinTempBoard2,
            SmpAdiParamCode.MaxMeasureDiff,
            SmpAdiParamCode.ADCoffsetPhase_A,
            SmpAdiParamCode.ADCoffsetPhase_B,
            SmpAdiParamCode.ADCoffsetPhase_C
        };
        /// <summary>
        /// Parameters listed here always sort after every parameter not listed here, regardless of
        /// code.
        /// </summary>
        private static readonly SmpAdiParamCode[] writingLast = new[]
        {
            SmpAdiParamCode.SmpCmdSend
        };

        #region IComparer<ConfigurationParameter> Members

        /// <summary>
        /// Compares two configuration parameters and returns a value indicating whether one is less than,
        /// equal to, or greater than the other.
        /// </summary>
        /// <param name="parameter1">The first parameter to compare.</param>
        /// <param name="parameter2">The second parameter to compare.</param>
        /// <returns>
        /// A negative number if <paramref name="parameter1"/> is less than <paramref name="parameter2"/>, zero if
        /// <paramref name="parameter1"/> is equal to <paramref name="parameter2"/>, or a positive number if
        /// <paramref name="parameter1"/> is greater than <paramref name="parameter2"/>.
        /// </returns>
        public int Compare(ConfigurationParameter parameter1, ConfigurationParameter parameter2)
        {
            // Find parameters in special cases
            int index1 = Array.FindIndex(writingFirst, i => i == parameter1.Code);
            // FindIndex returns -1 when a code is absent, which marks the parameter as not being a
            // special case.
            int index2 = Array.FindIndex(writingFirst, i => i == parameter2.Code);
            int index3 = Array.FindIndex(writingLast, i => i == parameter1.Code);
            int index4 = Array.FindIndex(writingLast, i => i == parameter2.Code);

            // Compare configuration parameters
            if (index1 >= 0 && index2 >= 0)
                return index1.CompareTo(index2);
            // Two parameters that are both writing-last keep the order of the writingLast array.
            if (index3 >= 0 && index4 >= 0)
                return index3.CompareTo(index4);
            // A writing-first parameter1, or a writing-last parameter2, puts parameter1 before
            // parameter2. This test must come after the both-listed checks, or pairs in the same
            // list would always compare as -1.
            if (index1 >= 0 || index4 >= 0)
                return -1;
            if (index2 >= 0 || index3 >= 0)
                return 1;
            // Parameters in neither list fall back to ascending code order between the two special
            // blocks.
            return parameter1.Code.CompareTo(parameter2.Code);
        }

        #endregion
    }
}
