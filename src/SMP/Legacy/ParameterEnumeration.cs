/*
 * Holds an enumeration key parameter as an unsigned 16-bit value in two bytes. The allowed values
 * and labels come from KeyParameter's keys. Storage persists the plain number.
 */
using System;
using System.Text;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterEnumeration : KeyParameter
    {
        #region KeyParameter

        protected override int Length { get { return 2; } }
        
        #endregion
        #region ConfigurationParameter

        /// <summary>
        /// Only the getter is overridden. Writing Storage still goes to the base setter, which goes
        /// through Text, so either a label or a number is accepted.
        /// </summary>
        public override string Storage
        {
            get
            {
                return this.Number.ToString();
            }
        }

        #endregion
        #region INumericValue

        public override decimal Number
        {
            get
            {
                return BitConverter.ToUInt16(this.Data, 0);
            }
            set
            {
                // Convert.ToUInt16 rounds fractions to even and throws OverflowException for
                // negatives or values above 65535.
                this.Data = BitConverter.GetBytes(Convert.ToUInt16(value));
            }
        }

        protected override KeyParameter CloneKeyParameter()
        {
            return new ParameterEnumeration(
                this.Code, this.Read, this.Write,
                this.Group, new Enum[] {});
        }
        #endregion
    }
}
