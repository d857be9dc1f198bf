/*
 * Describes a one-byte parameter whose value is an error code, and offers every SmpErrorCode
 * member as a selectable key. The constructor builds the key list, and Number reads or replaces
 * the single data byte.
 */
using System;
using System.Collections.Generic;
using AdiParamCode = Selvinex.SMP.SmpAdiParamCode;
using DataType = Selvinex.SMP.SmpDataType;
using ErrorCode = Selvinex.SMP.SmpErrorCode;
using UserType = Selvinex.SMP.SmpUserType;

namespace Selvinex.SMP.Parametrization
{
    class ParameterUInt8Error : KeyParameter
    {
        public ParameterUInt8Error(AdiParamCode code, UserType read, UserType write, Enum group)
            : base(DataType.DT_UINT8, code, read, write, group)
        {
            // Adds one key per member, pairing its numeric value with its name.
            var values = new List<ValueKey>();
            foreach (ErrorCode error in Enum.GetValues(typeof(ErrorCode)))
            {
                values.Add(new ValueKey(Convert.ToDecimal(error), error.ToString()));
            }
            Keys = values.ToArray();
        }

        protected override int Length
        {
            // Reports a data length of one byte for this parameter.
            get { return 1; }
        }

        public override string Storage
        {
            // Stores the raw byte as a decimal number, not the member name.
            get { return Number.ToString(); }
        }

        public override decimal Number
        {
            get
            {
                // Reads the first byte, so Data must already be set.
                return Data[0];
            }
            set
            {
                // Rounds to the nearest integer with ties to even, and throws OverflowException
                // outside 0 to 255.
                Data = new Byte[] { Convert.ToByte(value) };
            }
        }

        protected override KeyParameter CloneKeyParameter()
        {
            return new ParameterUInt8Error(Code, Read, Write, Group);
        }
    }
}
