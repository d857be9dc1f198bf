using System;
using System.Linq;
using System.Text;

using Selvinex.SMP;
using Selvinex.Common;

namespace Selvinex.SDP
{
    /// <summary>
    /// Real-Time Library data dictionary acyclic cells.
    /// </summary>
    internal class AcyclicOutput
    {
        #region Properties
        /// <summary>
        /// Gets or sets the associated <see cref="Selvinex.SMP.SmpDataType"/>.
        /// </summary>
        public SmpDataType Type { get; private set; }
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
            return Strings.WordSequence(Type, IsNumeric ? Value.ToString() : BitConverter.ToString(Data));
        }
        /// <summary>
        /// Returns a encoded version of the object.
        /// </summary>
        /// <returns>encoded version of the object.</returns>
        public byte[] ToBytes()
        {
            if (IsNumeric)
            {
                // The encoding is a type byte and a length byte, then the body; a numeric body is
                // always the 4-byte float.
                byte[] header = new byte[] { (byte)Type, 4 };
                byte[] body = BitConverter.GetBytes(Value);
                byte[] encoded = Bytes.Combine(new byte[][] { header, body });
                // Reverses the float bytes from their little-endian form, so 1.0f is sent as 3F 80
                // 00 00 after the header.
                Array.Reverse(encoded, 2, 4);
                return encoded;
            }
            else
            {
                // The length is written as one byte, so data longer than 255 bytes gets a length
                // byte that is wrong (taken mod 256).
                byte[] header = new byte[] { (byte)Type, (byte)Data.Length };
                byte[] body = Data;
                return Bytes.Combine(new byte[][] { header, body });
            }
        }
        #endregion
    }
}
