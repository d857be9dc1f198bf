using System;

using Selvinex.Common;
using Selvinex.SMP;

namespace Selvinex.SDP
{
    /// <summary>
    /// Real-Time Library data dictionary acyclic cells.
    /// </summary>
    internal class AcyclicInput
    {
        #region Properties
        /// <summary>
        /// Gets or sets the associated <see cref="Selvinex.SMP.SmpDataType"/>.
        /// </summary>
        public SmpDataType Type { get; private set; }
        /// <summary>
        /// Gets or sets the object's read <see cref="Selvinex.SMP.SmpUserType"/>.
        /// </summary>
        public SmpUserType Read { get; private set; }
        /// <summary>
        /// Gets or sets the object's write <see cref="Selvinex.SMP.SmpUserType"/>.
        /// </summary>
        public SmpUserType Write { get; private set; }
        /// <summary>
        /// Gets or sets the object's minimum acceptable value.
        /// </summary>
        public float Minimum { get; private set; }
        /// <summary>
        /// Gets or sets the object's maximum acceptable value.
        /// </summary>
        public float Maximum { get; private set; }
        /// <summary>
        /// Gets or sets the object's current value.
        /// </summary>
        public float Value { get; private set; }
        /// <summary>
        /// Gets or sets the object's raw data if not numeric.
        /// </summary>
        public byte[] Data { get; private set; }
        /// <summary>
        /// Gets a boolean value indicating whether this entry is numeric.
        /// </summary>
        public bool IsNumeric { get { return Data == null; } }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns a reader-friendly description of the object. 
        /// </summary>
        /// <returns>Returns a reader-friendly description of the object. </returns>
        public override string ToString()
        {
            // The raw bytes are shown as hex when there is data; otherwise the float value is
            // shown.
            return Strings.WordSequence(Type, Read, Write, Minimum, Maximum, IsNumeric ? Value.ToString() : BitConverter.ToString(Data));
        }
        #endregion
    }
}
