using System;

using Selvinex.Common;
using Selvinex.SMP;

namespace Selvinex.Flash
{
	/// <summary>
	/// Typed view over the stored configuration block of Pta boards with protocol version 4 or
	/// higher. It keeps the PtaSettings offsets; the baud rates are stored as SMP list indices.
	/// </summary>
	internal class SixSettings : FirmwareSettings
	{
		public const string STRUCTURE_TYPE = "SIX";

		public SixSettings(byte[] data, int offset) : base(data, offset)
		{
		}

		public override string StructureType
		{
			get { return STRUCTURE_TYPE; }
		}

		public override string ModuleName
		{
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
			get { return data[offset + 6]; }
			set { data[offset + 6] = value; }
		}

		public byte GroupNumber
		{
			get { return data[offset + 7]; }
			set { data[offset + 7] = value; }
		}

		public SmpRs232Baud BaudRateSerial
		{
			// Stored as a 16-bit index into SmpRs232Baud, whose values run from 0 in declaration
			// order.
			get { return (SmpRs232Baud)BitConverter.ToUInt16(data, offset + 8); }
			set { Buffer.BlockCopy(BitConverter.GetBytes((UInt16)value), 0, data, offset + 8, 2); }
		}

		public SmpCanBaud BaudRateCan
		{
			// Stored as a 16-bit index into SmpCanBaud, whose values run from 0 in declaration
			// order.
			get { return (SmpCanBaud)BitConverter.ToUInt16(data, offset + 10); }
			set { Buffer.BlockCopy(BitConverter.GetBytes((UInt16)value), 0, data, offset + 10, 2); }
		}

		public SmpCommModeType CommunicationMode
		{
			get { return (SmpCommModeType)BitConverter.ToUInt16(data, offset + 12); }
			set { Buffer.BlockCopy(BitConverter.GetBytes((UInt16)value), 0, data, offset + 12, 2); }
		}

		public float DefaultJerk
		{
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

		/// <summary>
		/// Copies bytes 6 to 149, all mapped fields up to the end of the root password at 147,
		/// leaving the first six bytes of this block unchanged.
		/// </summary>
		public override void CopyFrom(FirmwareSettings settings)
		{
			Buffer.BlockCopy((settings as SixSettings).data, (settings as SixSettings).offset + 6, data, offset + 6, 144);
		}
	}
}
