/*
 * Exposes a one-byte parameter as a keyed value whose choices are the SmpErrorCode members, with
 * each key pairing a member's numeric value with its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selvinex.SMP.Legacy
{
    internal class ParameterUInt8Error : KeyParameter
    {
        public ParameterUInt8Error(SmpAdiParamCode code, SmpUserType read, SmpUserType write, Enum group)
            : base(SmpDataType.DT_UINT8, code, read, write, group) 
        {
            // Every SmpErrorCode member becomes one key, so a new member needs no change here. Its
            // numeric value must still fit in a byte for Number to store it.
            List<KeyParameterValueKey> list = new List<KeyParameterValueKey>();
            foreach (SmpErrorCode c in Enum.GetValues(typeof(SmpErrorCode)))
            {
                list.Add(new KeyParameterValueKey(Convert.ToDecimal(c), c.ToString()));
            }
            Keys = list.ToArray();
        }

        protected override int Length
        {
            get
            {
                return 1;
            }
        }

        public override string Storage
        {
            // Storage gives the raw byte in decimal, not the member name.
            get { return Number.ToString(); }
        }

        public override decimal Number
        {
            get
            {
                return Data[0];
            }
            set
            {
                // Convert.ToByte throws OverflowException outside 0 to 255, so only byte-sized
                // codes can be set.
                Data = new byte[] { Convert.ToByte(value) };
            }
        }

        protected override KeyParameter CloneKeyParameter()
        {
            return new ParameterUInt8Error(Code, Read, Write, Group);
        }
    }
}
