using System;
using Selvinex.Common;

namespace Selvinex.SMP
{
    /// <summary>
    /// A GET_CONFIG_EXT reply. Layout in Data, the same as the SET_CONFIG_EXT request: bytes 0-1
    /// the parameter code (little-endian), byte 2 the data type, then the value, either of the
    /// type's fixed size or a length byte followed by that many bytes.
    /// </summary>
    internal class ParameterData : ResponseMessage
    {
        public ParameterData(byte address, SmpCmdCode command, byte[] data, int offset, int length)
            : base(address, command, data, offset, length)
        {
        }

        public SmpAdiParamCode Code
        {
            get
            {
                return (SmpAdiParamCode)BitConverter.ToUInt16(Data, 0);
            }
        }
        public SmpDataType Type
        {
            get
            {
                return (SmpDataType)Data[2];
            }
        }
        public byte[] Value
        {
            get
            {
                int size;
                if (HasConstantValueSize(Type, out size))
                    return Bytes.Extract(Data, 3, size);
                return Bytes.Extract(Data, 4, Data[3]);
            }
        }

        public override string ToString()
        {
            return Strings.WordSequence(GetType().Name, Address, Code, Type, BitConverter.ToString(Value));
        }

        /// <summary>
        /// True for the types whose value has a fixed size (given in size); the other types carry
        /// a length byte in front of the value.
        /// </summary>
        public static bool HasConstantValueSize(SmpDataType type, out int size)
        {
            switch (type)
            {
                case SmpDataType.DT_BOOL:
                case SmpDataType.DT_INT8:
                case SmpDataType.DT_UINT8:
                case SmpDataType.DT_ENUM: size = 1; return true;
                case SmpDataType.DT_INT16:
                case SmpDataType.DT_UINT16: size = 2; return true;
                case SmpDataType.DT_INT32:
                case SmpDataType.DT_UINT32:
                case SmpDataType.DT_FLOAT:
                case SmpDataType.DT_VAR32: size = 4; return true;
                case SmpDataType.DT_INT64:
                case SmpDataType.DT_UINT64:
                case SmpDataType.DT_DOUBLE: size = 8; return true;
            }
            size = 0;
            return false;
        }

        /// <summary>
        /// Only GET_CONFIG_EXT replies whose length fits the layout become ParameterData.
        /// </summary>
        public static bool TryCreate(byte address, SmpCmdCode command, byte[] data, int offset, int length, out ResponseMessage response)
        {
            response = null;
            int size;
            if (command == SmpCmdCode.GET_CONFIG_EXT && length >= 3)
            {
                if (HasConstantValueSize((SmpDataType)data[offset + 2], out size) ? length == 3 + size : length >= 4 && data[offset + 3] == length - 4)
                    response = new ParameterData(address, command, data, offset, length);
            }
            return response != null;
        }
    }
}
