/*
 * Exposes a PTA-type flash settings record as typed properties over a byte buffer. Each property
 * reads or writes a fixed position relative to offset, so every change lands directly in that
 * buffer. Numbers go through BitConverter in the machine's byte order. Text uses fixed-width
 * null-terminated fields. CopyFrom moves the whole field area from another record in one block.
 */
using System;
using System.Text;

using Selvinex.Common;
using Selvinex.SMP;

namespace Selvinex.Flash
{
	internal class PtaSettings : FirmwareSettings
	{
		public const string STRUCTURE_TYPE = "PTA";

		public PtaSettings(byte[] data, int offset) : base(data, offset)
		{
		}

		public override string StructureType
		{
			get { return STRUCTURE_TYPE; }
		}

		public override string ModuleName
		{
			// The module name takes the eight bytes 26 to 33, and the order number follows
			// directly at 34 to 37.
			get { return Strings.FromNullTerminated(data, offset + 26, 8); }
			set { Strings.ToNullTerminated(value, data, offset + 26, 8); }
		}

		public override uint OrderNumber
		{
			get { return BitConverter.ToUInt32(data, offset + 34); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 34, 4); }
		}

		public override string PasswordFlash
		{
			get { return Strings.FromNullTerminated(data, offset + 98, 14); }
			set { Strings.ToNullTerminated(value, data, offset + 98, 14); }
		}

		public byte ModuleId
		{
			// The single-byte fields at 6 and 7 open the field area; no property here reads bytes
			// 0 to 5, and CopyFrom leaves them out.
			get { return data[offset + 6]; }
			set { data[offset + 6] = value; }
		}

		public byte GroupNumber
		{
			get { return data[offset + 7]; }
			set { data[offset + 7] = value; }
		}

		public UInt16 BaudRateSerial
		{
			get { return BitConverter.ToUInt16(data, offset + 8); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 8, 2); }
		}

		public UInt16 BaudRateCan
		{
			get { return BitConverter.ToUInt16(data, offset + 10); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 10, 2); }
		}

		public SmpCommModeType CommunicationMode
		{
			// The mode is stored as a 16-bit value and cast to the enum without a range check, so
			// unknown codes come back as undefined enum values.
			get { return (SmpCommModeType)BitConverter.ToUInt16(data, offset + 12); }
			set { Buffer.BlockCopy(BitConverter.GetBytes((UInt16)value), 0, data, offset + 12, 2); }
		}

		public float DefaultJerk
		{
			// Jerk, velocity and acceleration are three 4-byte floats packed back to back in bytes
			// 14 to 25.
			get { return BitConverter.ToSingle(data, offset + 14); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 14, 4); }
		}

		public float DefaultVelocity
		{
			get { return BitConverter.ToSingle(data, offset + 18); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 18, 4); }
		}

		public float DefaultAcceleration
		{
			get { return BitConverter.ToSingle(data, offset + 22); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 22, 4); }
		}

		public UInt16 MaxMotorVoltage
		{
			get { return BitConverter.ToUInt16(data, offset + 42); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 42, 2); }
		}

		public UInt16 MinMotorVoltage
		{
			get { return BitConverter.ToUInt16(data, offset + 44); }
			set { Buffer.BlockCopy(BitConverter.GetBytes(value), 0, data, offset + 44, 2); }
		}

		public string PasswordDiagnostics
		{
			// The password fields are 14 bytes each, at 50, 66, 98, 114 and 134.
			get { return Strings.FromNullTerminated(data, offset + 50, 14); }
			set { Strings.ToNullTerminated(value, data, offset + 50, 14); }
		}

		public string PasswordProfi
		{
			get { return Strings.FromNullTerminated(data, offset + 66, 14); }
			set { Strings.ToNullTerminated(value, data, offset + 66, 14); }
		}

		public string PasswordAdvanced
		{
			get { return Strings.FromNullTerminated(data, offset + 114, 14); }
			set { Strings.ToNullTerminated(value, data, offset + 114, 14); }
		}

		public string PasswordRoot
		{
			get { return Strings.FromNullTerminated(data, offset + 134, 14); }
			set { Strings.ToNullTerminated(value, data, offset + 134, 14); }
		}

		public override void CopyFrom(FirmwareSettings settings)
		{
			// Copies the 144 bytes from byte 6 up to byte 149, covering every field through the
			// root password, which ends at 147, as well as the unmapped gaps between fields. The
			// argument must be a PtaSettings, because the as cast yields null for any other type.
			Buffer.BlockCopy((settings as PtaSettings).data, (settings as PtaSettings).offset + 6, data, offset + 6, 144);
		}
	}
}
