/*
 * Base for settings records stored at a fixed offset inside a shared byte array. Subclasses supply
 * the type-specific fields and CopyFrom, while the voltage and customer option fields are read and
 * written in place at offsets 46, 48 and 130.
 */
using System;

using Selvinex.Common;

namespace Selvinex.Flash {
	public abstract class FirmwareSettings {
		protected byte[] data;
		protected int offset;

		public abstract String StructureType { get; }
		public abstract String ModuleName { get; set; }
		public abstract uint OrderNumber { get; set; }
		public abstract String PasswordFlash { get; set; }

		/// <summary>
		/// Stored in the machine's byte order through BitConverter.
		/// </summary>
		public ushort MaxLogicVoltage {
			get { return BitConverter.ToUInt16(data, offset + 46); }
			set {
				byte[] bytes = BitConverter.GetBytes(value);
				Buffer.BlockCopy(bytes, 0, data, offset + 46, 2);
			}
		}
		public ushort MinLogicVoltage {
			get { return BitConverter.ToUInt16(data, offset + 48); }
			set {
				byte[] bytes = BitConverter.GetBytes(value);
				Buffer.BlockCopy(bytes, 0, data, offset + 48, 2);
			}
		}
		public String CustomerOption {
			get { return Strings.FromNullTerminated(data, offset + 130, 4); }
			set { Strings.ToNullTerminated(value, data, this.offset + 130, 4); }
		}

		protected FirmwareSettings(Byte[] data, Int32 offset) {
			this.data = data;
			this.offset = offset;
		}

		public abstract void CopyFrom(FirmwareSettings settings);
	}
}
