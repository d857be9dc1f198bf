/*
 * Holds a one-byte boolean key parameter. Value converts the byte with BitConverter. Number maps
 * it to 0 or 1 for the key lookup in KeyParameter. Storage persists it as lowercase "true" or
 * "false".
 */
using System;
using Selvinex.Common;

namespace Selvinex.SMP.Legacy
{
    internal partial class ParameterBoolean : KeyParameter
    {
        protected override int Length { get { return 1; } }

        public bool Value
        {
            get
            {
                // Reads only byte 0; any nonzero byte counts as true.
                return BitConverter.ToBoolean(this.Data, 0);
            }
            set
            {
                this.Data = BitConverter.GetBytes(value);
            }
        }
        public override string Storage
        {
            get
            {
                // Lowercased for storage; Boolean.Parse ignores case, so the setter reads either
                // case back.
                return this.Value.ToString().ToLower();
            }
            set
            {
                this.Value = Boolean.Parse(value);
            }
        }

        public override decimal Number
        {
            get
            {
                // Gives 1 for true and 0 for false, which the key numbers are compared against.
                return Convert.ToDecimal(this.Value);
            }
            set
            {
                // Any nonzero number, for example 2 or 0.5, becomes true.
                this.Value = Convert.ToBoolean(value);
            }
        }

        protected override KeyParameter CloneKeyParameter()
        {
            return new ParameterBoolean(
                this.Code, this.Read, this.Write,
                this.Group);
        }
    }
}
