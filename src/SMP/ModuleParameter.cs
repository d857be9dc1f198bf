/*
 * Holds one module parameter's raw value bytes together with its descriptor and the configuration
 * that owns it, and converts that value between bytes, a double and display text. Reads go through
 * GetValidity first: TextValue, TextValueWithUnit and ToString format the value only after the
 * length, date/time, range and enumeration checks pass, and otherwise return the localized
 * validity. Writes from text are parsed by descriptor type and display format, and most then pass
 * through the NumericValue setter, so the virtual SetNumericValue picks the byte width. DT_VAR32
 * is read and written as a 32-bit integer when the unit system is integer, and as a float
 * otherwise, including when there is no configuration. The snapshot array keeps a separate copy of
 * Data that can later be compared with Data or restored into it.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using Selvinex.Common;
using Selvinex.SMP.Configuration;

namespace Selvinex.SMP
{
	internal partial class ModuleParameter
	{
		public ParameterDescriptor Descriptor { get; private set; }
		public ModuleConfiguration Configuration { get; private set; }

		/// <summary>
		/// Nearly every member dereferences Descriptor. Configuration may be null, and members then
		/// treat DT_VAR32 as a float, show no unit and never report the parameter as irrelevant.
		/// </summary>
		public ModuleParameter(ParameterDescriptor descriptor, ModuleConfiguration configuration)
		{
			Descriptor = descriptor;
			Configuration = configuration;
		}
		/// <summary>
		/// Raw value bytes, decoded with BitConverter in the machine's byte order. Null means there
		/// is no value and makes Validity return NoData.
		/// </summary>
		public byte[] Data { get; set; }
		public object Tag { get; set; }

		/// <summary>
		/// Recomputed on every read, so IsValid, TextValue and TextValueWithUnit each rerun all
		/// checks against the current Data.
		/// </summary>
		public ModuleParameterValidity Validity { get { return GetValidity(); } }
		public bool IsValid { get { return Validity == ModuleParameterValidity.Ok; } }
		public string Unit { get { return GetUnit(); } }

		public bool IsIrrelevant
		{
			get
			{
				// With no configuration, or with an empty irrelevance list, the result is false,
				// so an empty rule list never marks a parameter irrelevant.
				if (Configuration == null || Descriptor.Irrelevance.Length == 0)
				{
					return false;
				}

				// True only when every rule's referenced parameter exists in the configuration and
				// is numeric, valid and matching. One missing, invalid or non-matching reference
				// makes the whole result false.
				return Descriptor.Irrelevance.All(i =>
				{
					ModuleParameter parameter;
					return Configuration.TryGetParameterByCode((SmpAdiParamCode)i.Reference, out parameter) && parameter.IsNumeric && parameter.IsValid && i.Match(parameter.NumericValue);
				});
			}
		}

		public bool IsNumeric
		{
			get
			{
				// Everything except DT_NONE, DT_STRING and DT_BINARY counts as numeric. This
				// includes DT_BOOL, which decodes to 0 or 1, and DT_ENUM, which decodes as an
				// unsigned 16-bit value.
				switch (Descriptor.Type)
				{
					case SmpDataType.DT_NONE:
					case SmpDataType.DT_STRING:
					case SmpDataType.DT_BINARY: return false;
					default: return true;
				}
			}
		}

		public double NumericValue
		{
			get { return GetNumericValue(); }
			set { SetNumericValue(value); }
		}

		public string TextValue
		{
			get
			{
				// An invalid value shows its localized validity name instead of being decoded,
				// which also keeps GetTextValue from reading a null or short array.
				if (!IsValid)
				{
					return Localizer.GetString(Validity);
				}
				
				return GetTextValue();
			}
			set { SetTextValue(value); }
		}

		public string TextValueWithUnit
		{
			get
			{
				if (!IsValid)
				{
					return Localizer.GetString(Validity);
				}
				
				// Joins the formatted value and Unit with Strings.WordSequence. Unit is empty when
				// there is no configuration or the unit system is invalid.
				return Strings.WordSequence(GetTextValue(), Unit);
			}
		}

		public SmpDataType ContextualDataType
		{
			get
			{
				// Resolves DT_VAR32 the same way GetNumericValue and the text methods decode it:
				// INT32 under an integer unit system, FLOAT otherwise.
				if (Descriptor.Type == SmpDataType.DT_VAR32)
				{
					return Configuration != null && Configuration.UnitSystem.IsInteger ? SmpDataType.DT_INT32 : SmpDataType.DT_FLOAT;
				}
				
				return Descriptor.Type;
			}
		}

		public bool IsSnapshotAlike
		{
			get
			{
				// && binds before ||, so this is true when both arrays are non-null and
				// Bytes.Identical accepts them, or when both are null. One null array and one
				// non-null array gives false.
				return Data != null && snapshot != null && Bytes.Identical(Data, snapshot) || Data == null && snapshot == null;
			}
		}

		/// <summary>
		/// Private copy of Data written by CopyDataToSnapshot; it never shares its array with Data.
		/// </summary>
		private byte[] snapshot;

		public override string ToString()
		{
			return string.Format("Parameter {0} ({1})", Descriptor, IsValid ? TextValue : Localizer.GetString(Validity));
		}

		public ModuleParameter Clone()
		{
			// The copy gets its own Data array, so edits to one do not reach the other. Tag and
			// snapshot are not carried over.
			var clone = new ModuleParameter(Descriptor, Configuration);

			if (Data != null)
			{
				clone.Data = (byte[])Data.Clone();
			}

			return clone;
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure wins: null data, byte length for the
		/// type, date and time fields, then finiteness, enumeration membership and the descriptor's
		/// range.
		/// </summary>
		private ModuleParameterValidity GetValidity()
		{
			if (Data == null)
			{
				return ModuleParameterValidity.NoData;
			}
			
			// Each fixed-width type must match its size exactly: DT_BOOL needs 1 byte, DT_ENUM
			// needs 2, and DT_VAR32 needs 4 whatever the unit system. DT_STRING, DT_NONE and
			// non-MAC DT_BINARY have no length rule, while MAC binary needs exactly 6 bytes.
			if (Descriptor.Type == SmpDataType.DT_UINT8 && Data.Length != sizeof(byte) ||
				Descriptor.Type == SmpDataType.DT_INT8 && Data.Length != sizeof(sbyte) ||
				Descriptor.Type == SmpDataType.DT_UINT16 && Data.Length != sizeof(ushort) ||
				Descriptor.Type == SmpDataType.DT_INT16 && Data.Length != sizeof(short) ||
				Descriptor.Type == SmpDataType.DT_UINT32 && Data.Length != sizeof(uint) ||
				Descriptor.Type == SmpDataType.DT_INT32 && Data.Length != sizeof(int) ||
				Descriptor.Type == SmpDataType.DT_UINT64 && Data.Length != sizeof(ulong) ||
				Descriptor.Type == SmpDataType.DT_INT64 && Data.Length != sizeof(long) ||
				Descriptor.Type == SmpDataType.DT_FLOAT && Data.Length != sizeof(float) ||
				Descriptor.Type == SmpDataType.DT_DOUBLE && Data.Length != sizeof(double) ||
				Descriptor.Type == SmpDataType.DT_BOOL && Data.Length != sizeof(bool) ||
				Descriptor.Type == SmpDataType.DT_BINARY && Descriptor.Format == SmpParamDisplayFormat.MAC && Data.Length != 6 ||
				Descriptor.Type == SmpDataType.DT_ENUM && Data.Length != sizeof(ushort) ||
				Descriptor.Type == SmpDataType.DT_VAR32 && Data.Length != sizeof(int))
			{
				return ModuleParameterValidity.WrongLength;
			}

			// This runs after the length check, so Data[0] to Data[3] exist. Byte 0 is the century
			// and byte 1 the year within it, so bytes 12 and 34 give year 1234; bytes 2 and 3 are
			// month and day.
			if (Descriptor.Type == SmpDataType.DT_UINT32 && Descriptor.Format == SmpParamDisplayFormat.Date && !Utils.IsValidDate(Data[0] * 100 + Data[1], Data[2], Data[3]))
			{
				return ModuleParameterValidity.InvalidValue;
			}

			// Byte 0 is not examined; bytes 1 to 3 are taken as hours, minutes and seconds.
			if (Descriptor.Type == SmpDataType.DT_UINT32 && Descriptor.Format == SmpParamDisplayFormat.Time && !Utils.IsValidTime(Data[1], Data[2], Data[3]))
			{
				return ModuleParameterValidity.InvalidValue;
			}

			if (IsNumeric)
			{
				// Decodes through GetNumericValue, which the length checks above make safe for
				// every numeric type.
				var value = NumericValue;

				if (Double.IsNaN(value) || Double.IsInfinity(value))
				{
					return ModuleParameterValidity.InvalidValue;
				}

				// A non-empty enumeration must contain the exact decoded value. The Minimum and
				// Maximum bounds also apply, whether or not there is an enumeration.
				if (Descriptor.Enumeration.Length > 0 && !Descriptor.Enumeration.Any(i => i.Value == value) || value < Descriptor.Minimum || value > Descriptor.Maximum)
				{
					return ModuleParameterValidity.OutOfRange;
				}
			}
			else if (Descriptor.Enumeration.Length > 0)
			{
				// A non-numeric value cannot be compared with enumeration entries, so any
				// enumeration on such a type makes it OutOfRange.
				return ModuleParameterValidity.OutOfRange;
			}

			return ModuleParameterValidity.Ok;
		}

		private string GetUnit()
		{
			if (Configuration != null && Configuration.UnitSystem.IsValid)
			{
				// The unit system decides whether the descriptor's Integer or Floating unit format
				// applies. Range, velocity, acceleration and jerk take their text from the unit
				// system; the other units use localized unit names.
				var unit = Configuration.UnitSystem.IsInteger ? Descriptor.Integer : Descriptor.Floating;

				if (unit == SmpParamUnitFormat.None)
				{
					return String.Empty;
				}

				if (unit == SmpParamUnitFormat.Range)
				{
					return Configuration.UnitSystem.RangeUnit;
				}

				if (unit == SmpParamUnitFormat.Velocity)
				{
					return Configuration.UnitSystem.VelocityUnit;
				}

				if (unit == SmpParamUnitFormat.Acceleration)
				{
					return Configuration.UnitSystem.AccelerationUnit;
				}

				if (unit == SmpParamUnitFormat.Jerk)
				{
					return Configuration.UnitSystem.JerkUnit;
				}

				if (unit == SmpParamUnitFormat.Ampere)
				{
					return Localizer.GetString(SmpUnitCode.Ampere);
				}

				if (unit == SmpParamUnitFormat.MilliAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MilliAmpere);
				}

				if (unit == SmpParamUnitFormat.MicroAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MicroAmpere);
				}

				if (unit == SmpParamUnitFormat.Second)
				{
					return Localizer.GetString(SmpUnitCode.Second);
				}

				if (unit == SmpParamUnitFormat.MilliSecond)
				{
					return Localizer.GetString(SmpUnitCode.MilliSecond);
				}

				if (unit == SmpParamUnitFormat.MicroSecond)
				{
					return Localizer.GetString(SmpUnitCode.MicroSecond);
				}

				if (unit == SmpParamUnitFormat.Celsius)
				{
					return Localizer.GetString(SmpUnitCode.Celsius);
				}

				if (unit == SmpParamUnitFormat.Percent)
				{
					return Localizer.GetString(SmpUnitCode.Percent);
				}

				if (unit == SmpParamUnitFormat.Volt)
				{
					return Localizer.GetString(SmpUnitCode.Volt);
				}

				if (unit == SmpParamUnitFormat.MilliVolt)
				{
					return Localizer.GetString(SmpUnitCode.MilliVolt);
				}

				if (unit == SmpParamUnitFormat.MicroVolt)
				{
					return Localizer.GetString(SmpUnitCode.MicroVolt);
				}

				if (unit == SmpParamUnitFormat.Ohm)
				{
					return Localizer.GetString(SmpUnitCode.Ohm);
				}

				if (unit == SmpParamUnitFormat.MilliOhm)
				{
					return Localizer.GetString(SmpUnitCode.MilliOhm);
				}

				if (unit == SmpParamUnitFormat.MicroOhm)
				{
					return Localizer.GetString(SmpUnitCode.MicroOhm);
				}

				if (unit == SmpParamUnitFormat.Henry)
				{
					return Localizer.GetString(SmpUnitCode.Henry);
				}

				if (unit == SmpParamUnitFormat.MilliHenry)
				{
					return Localizer.GetString(SmpUnitCode.MilliHenry);
				}

				if (unit == SmpParamUnitFormat.MicroHenry)
				{
					return Localizer.GetString(SmpUnitCode.MicroHenry);
				}

				if (unit == SmpParamUnitFormat.NewtonMetrePerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.NewtonMetrePerAmpere);
				}

				if (unit == SmpParamUnitFormat.MilliNewtonMetrePerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MilliNewtonMetrePerAmpere);
				}

				if (unit == SmpParamUnitFormat.MicroNewtonMetrePerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MicroNewtonMetrePerAmpere);
				}

				if (unit == SmpParamUnitFormat.Hertz)
				{
					return Localizer.GetString(SmpUnitCode.Hertz);
				}

				if (unit == SmpParamUnitFormat.KiloHertz)
				{
					return Localizer.GetString(SmpUnitCode.KiloHertz);
				}

				if (unit == SmpParamUnitFormat.MegaHertz)
				{
					return Localizer.GetString(SmpUnitCode.MegaHertz);
				}

				if (unit == SmpParamUnitFormat.Baud)
				{
					return Localizer.GetString(SmpUnitCode.Baud);
				}

				if (unit == SmpParamUnitFormat.KiloBaud)
				{
					return Localizer.GetString(SmpUnitCode.KiloBaud);
				}

				if (unit == SmpParamUnitFormat.MegaBaud)
				{
					return Localizer.GetString(SmpUnitCode.MegaBaud);
				}

				if (unit == SmpParamUnitFormat.Bit)
				{
					return Localizer.GetString(SmpUnitCode.Bit);
				}

				if (unit == SmpParamUnitFormat.KiloBit)
				{
					return Localizer.GetString(SmpUnitCode.KiloBit);
				}

				if (unit == SmpParamUnitFormat.MegaBit)
				{
					return Localizer.GetString(SmpUnitCode.MegaBit);
				}

				if (unit == SmpParamUnitFormat.VoltPerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.VoltPerAmpere);
				}

				if (unit == SmpParamUnitFormat.MilliVoltPerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MilliVoltPerAmpere);
				}

				if (unit == SmpParamUnitFormat.MicroVoltPerAmpere)
				{
					return Localizer.GetString(SmpUnitCode.MicroVoltPerAmpere);
				}

				if (unit == SmpParamUnitFormat.NewtonMetreSecondPerRad)
				{
					return Localizer.GetString(SmpUnitCode.NewtonMetreSecondPerRad);
				}

				if (unit == SmpParamUnitFormat.MilliNewtonMetreSecondPerRad)
				{
					return Localizer.GetString(SmpUnitCode.MilliNewtonMetreSecondPerRad);
				}

				if (unit == SmpParamUnitFormat.MicroNewtonMetreSecondPerRad)
				{
					return Localizer.GetString(SmpUnitCode.MicroNewtonMetreSecondPerRad);
				}

				// A unit format not listed above throws here rather than showing an empty unit.
				throw new NotSupportedException();
			}
			
			// With no configuration or an invalid unit system, the unit text is empty.
			return string.Empty;
		}

		private double GetNumericValue()
		{
			// Decodes Data by descriptor type without checking its length, so a null or short
			// array throws. GetValidity avoids this by checking length before it calls here.
			switch (Descriptor.Type)
			{
				case SmpDataType.DT_UINT8: return Data[0];
				case SmpDataType.DT_INT8: return ((sbyte)Data[0]);
				case SmpDataType.DT_UINT16: return BitConverter.ToUInt16(Data, 0);
				case SmpDataType.DT_INT16: return BitConverter.ToInt16(Data, 0);
				case SmpDataType.DT_UINT32: return BitConverter.ToUInt32(Data, 0);
				case SmpDataType.DT_INT32: return BitConverter.ToInt32(Data, 0);
				case SmpDataType.DT_UINT64: return BitConverter.ToUInt64(Data, 0);
				case SmpDataType.DT_INT64: return BitConverter.ToInt64(Data, 0);
				case SmpDataType.DT_FLOAT: return BitConverter.ToSingle(Data, 0);
				case SmpDataType.DT_DOUBLE: return BitConverter.ToDouble(Data, 0);
				// Any non-zero byte counts as true.
				case SmpDataType.DT_BOOL: return Data[0] == 0 ? 0 : 1;
				case SmpDataType.DT_ENUM: return BitConverter.ToUInt16(Data, 0);
				// The same four bytes are read as a signed integer or as a float depending on the
				// unit system; with no configuration they are read as a float.
				case SmpDataType.DT_VAR32: return Configuration != null && Configuration.UnitSystem.IsInteger ? BitConverter.ToInt32(Data, 0) : BitConverter.ToSingle(Data, 0);
				// DT_NONE, DT_STRING and DT_BINARY have no numeric form.
				default: throw new InvalidCastException();
			}
		}

		/// <summary>
		/// Overridable hook for numeric writes. The NumericValue setter and most SetTextValue
		/// branches end here, while the IP, 64-bit, string, bool and binary branches of
		/// SetTextValue assign Data directly.
		/// </summary>
		protected virtual void SetNumericValue(double value)
		{
			switch (Descriptor.Type)
			{
				case SmpDataType.DT_UINT8:
					{
						// Convert.ToByte rounds to the nearest even number and throws
						// OverflowException outside 0 to 255: 2.5 becomes 2, 3.5 becomes 4, and
						// 256 throws. The other integer conversions below behave the same within
						// their own ranges.
						Data = new[] { Convert.ToByte(value) };
						break;
					}

				case SmpDataType.DT_INT8:
					{
						// The cast keeps the two's-complement bits, so -1 is stored as 0xFF.
						Data = new[] { (byte)Convert.ToSByte(value) };
						break;
					}

				case SmpDataType.DT_UINT16: Data = BitConverter.GetBytes(Convert.ToUInt16(value)); break;
				case SmpDataType.DT_INT16: Data = BitConverter.GetBytes(Convert.ToInt16(value)); break;
				case SmpDataType.DT_UINT32: Data = BitConverter.GetBytes(Convert.ToUInt32(value)); break;
				case SmpDataType.DT_INT32: Data = BitConverter.GetBytes(Convert.ToInt32(value)); break;
				case SmpDataType.DT_UINT64: Data = BitConverter.GetBytes(Convert.ToUInt64(value)); break;
				case SmpDataType.DT_INT64: Data = BitConverter.GetBytes(Convert.ToInt64(value)); break;
				case SmpDataType.DT_FLOAT: Data = BitConverter.GetBytes(Convert.ToSingle(value)); break;
				case SmpDataType.DT_DOUBLE: Data = BitConverter.GetBytes(value); break;
				// Stores one byte: 1 for any non-zero value and 0 for zero.
				case SmpDataType.DT_BOOL: Data = BitConverter.GetBytes(value == 0 ? false : true); break;
				case SmpDataType.DT_ENUM: Data = BitConverter.GetBytes(Convert.ToUInt16(value)); break;
				case SmpDataType.DT_VAR32: Data = Configuration != null && Configuration.UnitSystem.IsInteger ? BitConverter.GetBytes(Convert.ToInt32(value)) : BitConverter.GetBytes(Convert.ToSingle(value)); break;
				default: throw new InvalidCastException();
			}
		}

		/// <summary>
		/// Formats Data by descriptor type and display format. Callers reach it only for valid
		/// values, which is why the enumeration lookup with First always finds a match.
		/// </summary>
		private string GetTextValue()
		{
			if (Descriptor.Enumeration.Length > 0)
			{
				// Enumeration names take priority over every type-specific format below.
				return Descriptor.Enumeration.First(i => i.Value == NumericValue).Name;
			}

			if (Descriptor.Type == SmpDataType.DT_NONE)
			{
				return string.Empty;
			}

			if (Descriptor.Type == SmpDataType.DT_UINT8)
			{
				var value = Data[0];

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X2}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_INT8)
			{
				var value = (sbyte)Data[0];

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X2}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_UINT16)
			{
				var value = BitConverter.ToUInt16(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X4}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.Version)
				{
					return SmpProtocol.FormatVersion(value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.OtpAssembly)
				{
					// The high byte goes before the slash, and the low byte plus 2000 after it.
					// SetTextValue reverses this.
					return string.Format("{0}/{1}", value >> 8, (value & 0xFF) + 2000);
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_INT16)
			{
				var value = BitConverter.ToInt16(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X4}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_UINT32)
			{
				var value = BitConverter.ToUInt32(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X8}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.Date)
				{
					// The bytes hold century, year within the century, month and day. The result
					// is shown day first, in the dot-separated order SetTextValue splits on.
					return new DateTime(Data[0] * 100 + Data[1], Data[2], Data[3]).ToString("dd.MM.yyyy");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.Time)
				{
					// Only bytes 1 to 3 are used; byte 0 is ignored.
					return new TimeSpan(Data[1], Data[2], Data[3]).ToString("hh':'mm':'ss");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.IP)
				{
					// The four bytes are used in array order as an IPv4 address.
					return new IPAddress(Data).ToString();
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_INT32 || Descriptor.Type == SmpDataType.DT_VAR32 && Configuration != null && Configuration.UnitSystem.IsInteger)
			{
				var value = BitConverter.ToInt32(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X8}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_UINT64)
			{
				var value = BitConverter.ToUInt64(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X16}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X2");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.MAC)
				{
					// Bytes 7 down to 2 form the address, the reverse of array order; bytes 0 and
					// 1 are not shown.
					return BitConverter.ToString(new[] { Data[7], Data[6], Data[5], Data[4], Data[3], Data[2] }).Replace('-', ':');
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_INT64)
			{
				var value = BitConverter.ToInt64(Data, 0);

				if (Descriptor.Format == SmpParamDisplayFormat.HexFull)
				{
					return string.Format("0x{0:X16}", value);
				}

				if (Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					return value.ToString("X16");
				}

				return value.ToString();
			}

			if (Descriptor.Type == SmpDataType.DT_FLOAT || Descriptor.Type == SmpDataType.DT_VAR32 && (Configuration == null || !Configuration.UnitSystem.IsInteger))
			{
				// Float values pass through Utils.RoundDouble with 6 before formatting. The
				// default is three decimals, in the current culture.
				var value = (float)Utils.RoundDouble(BitConverter.ToSingle(Data, 0), 6);

				if (Descriptor.Format == SmpParamDisplayFormat.Decimals0)
				{
					return value.ToString("F0");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.Decimals1)
				{
					return value.ToString("F1");
				}

				return value.ToString("F3");
			}

			if (Descriptor.Type == SmpDataType.DT_DOUBLE)
			{
				// Doubles use 14 in RoundDouble and default to four decimals.
				var value = Utils.RoundDouble(BitConverter.ToDouble(Data, 0), 14);

				if (Descriptor.Format == SmpParamDisplayFormat.Decimals0)
				{
					return value.ToString("F0");
				}

				if (Descriptor.Format == SmpParamDisplayFormat.Decimals1)
				{
					return value.ToString("F1");
				}

				return value.ToString("F4");
			}

			if (Descriptor.Type == SmpDataType.DT_STRING)
			{
				// Every byte is decoded as ASCII.
				return Encoding.ASCII.GetString(Data);
			}

			if (Descriptor.Type == SmpDataType.DT_BOOL)
			{
				return Localizer.GetBooleanString(Data[0] != 0);
			}

			if (Descriptor.Type == SmpDataType.DT_BINARY)
			{
				if (Descriptor.Format == SmpParamDisplayFormat.MAC)
				{
					return BitConverter.ToString(Data).Replace('-', ':');
				}

				return BitConverter.ToString(Data);
			}

			if (Descriptor.Type == SmpDataType.DT_ENUM)
			{
				return BitConverter.ToInt16(Data, 0).ToString();
			}

			throw new NotSupportedException();
		}

		/// <summary>
		/// Parses text by type and format and stores the result in Data. Each branch parses before
		/// assigning, so a FormatException or OverflowException from a standard Parse method leaves
		/// Data unchanged.
		/// </summary>
		private void SetTextValue(string value)
		{
			if (Descriptor.Enumeration.Length > 0)
			{
				// Names match case-insensitively. Text that is not a name is parsed as a number,
				// so "3" stores 3 even when no entry has that value, and GetValidity then reports
				// OutOfRange.
				var i = Descriptor.Enumeration.FirstOrDefault(j => j.Name.Equals(value, StringComparison.InvariantCultureIgnoreCase));

				NumericValue = (i == null) ? Double.Parse(value) : i.Value;

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_UINT8)
			{
				// Hex formats remove every Strings.UnitSeparator before parsing as hexadecimal;
				// any other format is parsed as decimal.
				NumericValue = (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? Byte.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : Byte.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_INT8)
			{
				NumericValue = (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? SByte.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : SByte.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_UINT16)
			{
				if (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					NumericValue = UInt16.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber);
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.Version)
				{
					var version = Version.Parse(value);

					// The value is major times 100 plus minor, so "2.15" becomes 215.
					// Version.Parse needs at least a major and a minor part.
					NumericValue = Convert.ToUInt16(version.Major * 100 + version.Minor);
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.OtpAssembly)
				{
					var parts = value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

					// Reverses the OtpAssembly display: the first part goes into the high byte,
					// and the second part minus 2000 into the low byte. Byte.Parse throws unless
					// that difference is between 0 and 255.
					var day = Byte.Parse(parts[0]) << 8;
					var year = UInt16.Parse(parts[1]) - 2000;

					NumericValue = day | Byte.Parse(year.ToString());
				}
				else
				{
					NumericValue = UInt16.Parse(value);
				}

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_INT16)
			{
				NumericValue = (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? Int16.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : Int16.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_UINT32)
			{
				if (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					NumericValue = UInt32.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber);
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.Date)
				{
					var parts = value.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
					var date = new DateTime(Int32.Parse(parts[2]), Int32.Parse(parts[1]), Int32.Parse(parts[0]));

					// On a little-endian machine, byte 0 holds the century, byte 1 the year within
					// it, byte 2 the month and byte 3 the day. Year 1234, for example, contributes
					// 12 | 34<<8. DateTime rejects impossible days before packing.
					NumericValue = date.Year / 100 | (date.Year % 100) << 8 | date.Month << 16 | date.Day << 24;
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.Time)
				{
					var parts = value.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
					var time = new TimeSpan(Int32.Parse(parts[0]), Int32.Parse(parts[1]), Int32.Parse(parts[2]));

					// On a little-endian machine, hours, minutes and seconds land in bytes 1, 2
					// and 3, and byte 0 stays zero. For example, 07:30:15 becomes 7<<8 | 30<<16 |
					// 15<<24.
					NumericValue = time.Hours << 8 | time.Minutes << 16 | time.Seconds << 24;
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.IP)
				{
					// Address bytes are stored as returned, so an IPv4 address gives the 4 bytes
					// GetValidity expects, and an IPv6 one gives 16 and reports WrongLength.
					Data = IPAddress.Parse(value).GetAddressBytes();
				}
				else
				{
					NumericValue = UInt32.Parse(value);
				}

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_INT32)
			{
				NumericValue = (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? Int32.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : Int32.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_VAR32 && Configuration != null && Configuration.UnitSystem.IsInteger)
			{
				NumericValue = (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? Int32.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : Int32.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_UINT64)
			{
				if (Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort)
				{
					// 64-bit values are written directly instead of through NumericValue, because
					// a double cannot hold every integer above 2^53 exactly.
					Data = BitConverter.GetBytes(UInt64.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber));
				}
				else if (Descriptor.Format == SmpParamDisplayFormat.MAC)
				{
					// Removes Strings.MACSeparator so that PhysicalAddress.Parse receives bare hex
					// digits.
					var address = PhysicalAddress.Parse(value.Replace(Strings.MACSeparator, string.Empty));

					Data = new byte[8];

					for (var i = 0; i < 6; i++)
					{
						// The first address byte goes to Data[7] and the sixth to Data[2],
						// matching the reversed order GetTextValue shows. Data[0] and Data[1] stay
						// zero.
						Data[7 - i] = address.GetAddressBytes()[i];
					}
				}
				else
				{
					Data = BitConverter.GetBytes(UInt64.Parse(value));
				}

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_INT64)
			{
				Data = BitConverter.GetBytes((Descriptor.Format == SmpParamDisplayFormat.HexFull || Descriptor.Format == SmpParamDisplayFormat.HexShort) ? Int64.Parse(value.Replace(Strings.UnitSeparator, string.Empty), NumberStyles.HexNumber) : Int64.Parse(value));

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_FLOAT || Descriptor.Type == SmpDataType.DT_VAR32 && (Configuration == null || !Configuration.UnitSystem.IsInteger))
			{
				// The text is parsed as a float first, so the double passed on already has only
				// float precision.
				NumericValue = Single.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_DOUBLE)
			{
				NumericValue = Double.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_STRING)
			{
				Data = Encoding.ASCII.GetBytes(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_BOOL)
			{
				// The localized true and false words are matched case-insensitively first; any
				// other text must satisfy Boolean.Parse.
				if (Localizer.GetBooleanString(false).Equals(value, StringComparison.InvariantCultureIgnoreCase))
				{
					Data = BitConverter.GetBytes(false);
				}
				else if (Localizer.GetBooleanString(true).Equals(value, StringComparison.InvariantCultureIgnoreCase))
				{
					Data = BitConverter.GetBytes(true);
				}
				else
				{
					Data = BitConverter.GetBytes(Boolean.Parse(value));
				}

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_BINARY)
			{
				// MAC text may use colons, which are turned into the dashes PhysicalAddress.Parse
				// accepts. Other binary text goes to Bytes.Parse.
				Data = (Descriptor.Format == SmpParamDisplayFormat.MAC) ? Bytes.Extract(PhysicalAddress.Parse(value.Replace(':', '-')).GetAddressBytes(), 6) : Bytes.Parse(value);

				return;
			}

			if (Descriptor.Type == SmpDataType.DT_ENUM)
			{
				NumericValue = UInt16.Parse(value);

				return;
			}

			// DT_NONE, and any type not handled above, has no writable text form.
			throw new NotSupportedException();
		}

		public void CopyDataToSnapshot()
		{
			// Clones so that later writes into Data's array cannot alter the snapshot; null data
			// gives a null snapshot.
			snapshot = (Data != null) ? (byte[])Data.Clone() : null;
		}

		public void CopyDataFromSnapshot()
		{
			// Restores a fresh copy, so the snapshot stays intact for a later restore or
			// IsSnapshotAlike check.
			Data = (snapshot == null) ? null : (byte[])snapshot.Clone();
		}
	}
}
