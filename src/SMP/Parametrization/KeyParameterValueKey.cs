using Selvinex.SMP.Communication;
using Selvinex.SMP.Communication.ModuleValues;
using Selvinex.SMP.Configuration;

namespace Selvinex.SMP.Parametrization
{
    /// <summary>
    /// The KeyParameterValueKey structure is the key structure of the
    /// <see cref="SmpAdiModuleConfiguratorComponent.KeyParameterValues"/> dictionary.
    /// Because the <see cref="KeyParameterValue"/>'s values types change with each SMP version, it is hard
    /// to specify these values as a static dictionary key. Thus, the KeyParameterValueKey structure
    /// provides a very generic abstraction for indexing this dictionary.
    /// </summary>
    internal struct KeyParameterValueKey
    {
        /// <summary>
        /// A struct with auto-properties must chain to this() before assigning them, because the
        /// compiler requires every field to be definitely assigned first.
        /// </summary>
        internal KeyParameterValueKey(decimal number, string text)
            : this()
        {
            Number = number;
            // Text may be null. Two keys are equal only when both Number and Text match, through
            // the default value-type equality.
            Text = text;
        }

        /// <summary>
        /// Gets the record number assigned to the <see cref="KeyParameterValue"/>,
        /// preventing double occurences in the <see cref="SmpAdiModuleConfiguratorComponent.KeyParameterValues"/>'s
        /// entries.
        /// </summary>
        public decimal Number { get; private set; }
        /// <summary>
        /// Gets the text value used for indication of <see cref="ModuleValues.SmpAdiSpecialParameterValues.KeyParameterFound"/>
        /// datagram responses and textual <see cref="KeyParameterValue"/>'s values.
        /// </summary>
        public string Text { get; private set; }
    }
}
