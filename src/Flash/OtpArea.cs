using System;
using System.Linq;
using System.Text;
using System.Net.NetworkInformation;

using Selvinex.Common;

namespace Selvinex.Flash
{
    /// <summary>Simple wrapper class for the Flash OTP data structure.</summary>
    internal class OtpArea
    {
        /// <summary>Type identifier of this structure, useable by applications to determine whether they
        /// are able to decode the structure returned by the target.</summary>
        public const ushort STRUCTURE_VERSION = 0x0100;
        /// <summary>Size of this structure in bytes.</summary>
        public const byte DATA_LENGTH = 100;

        private byte[] _data;

        /// <summary>Creates a blank OTP area of DATA_LENGTH bytes, to be filled by Initialize.</summary>
        public OtpArea()
        {
            this.Data = new byte[OtpArea.DATA_LENGTH];
        }
        /// <summary>Wraps the OTP area read from the target.</summary>
        public OtpArea(byte[] data)
        {
            this.Data = data;
        }

        /// <summary>Get or set the raw data of the OTP area.<para>Be careful when setting OTP data, as this is not checked or validated!</para></summary>
        public byte[] Data
        {
            get { return this._data; }
            private set { this._data = value; }
        }

        /// <summary>Get or set a value identifying the structure type, to check before interpreting the data pressented by the Data property.</summary>
        public ushort StructureVersion
        {
            // Multi-byte fields use the host byte order of BitConverter in both directions, so
            // reads and writes stay consistent on the same machine.
            get { return BitConverter.ToUInt16(this.Data, 0); }
            set
            {
                var bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, this.Data, 0, 2);
            }
        }
        /// <summary>Get or set the build year this board was assembled in (raw value).</summary>
        public byte BuildYear
        {
            get { return this.Data[2]; }
            set { this.Data[2] = value; }
        }
        /// <summary>Get or set the calendar week this board was assembled (raw value).</summary>
        public byte BuildWeek
        {
            get { return this.Data[3]; }
            set { this.Data[3] = value; }
        }
        /// <summary>Get or set the version ID written to the board; either as product level or custom revision of the user software.</summary>
        public ushort BoardVersion
        {
            get { return BitConverter.ToUInt16(this.Data, 4); }
            set
            {
                var bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, this.Data, 4, 2);
            }
        }
        /// <summary>Get or set the first two digits of the numeric year at the time this board was last updated.</summary>
        public byte FlashCentury
        {
            get { return this.Data[8]; }
            set { this.Data[8] = value; }
        }
        /// <summary>Gets or sets the last two digits of the numeric year at the time this board was last updated.</summary>
        public byte FlashYear
        {
            get { return this.Data[9]; }
            set { this.Data[9] = value; }
        }
        public byte FlashMonth
        {
            get { return this.Data[10]; }
            set { this.Data[10] = value; }
        }
        public byte FlashDay
        {
            get { return this.Data[11]; }
            set { this.Data[11] = value; }
        }
        /// <summary>
        /// Byte 12 is skipped between day and hour and is left cleared by Initialize.
        /// </summary>
        public byte FlashHour
        {
            get { return this.Data[13]; }
            set { this.Data[13] = value; }
        }
        public byte FlashMinute
        {
            get { return this.Data[14]; }
            set { this.Data[14] = value; }
        }
        public byte FlashSecond
        {
            get { return this.Data[15]; }
            set { this.Data[15] = value; }
        }

        /// <summary>Get or set the full calendar time the board has last been updated.</summary>
        public DateTime FlashTimestamp
        {
            // The year is rebuilt from two bytes, for example century 20 and year 24 give 2024;
            // bytes that form no valid date or time (all 0x00 or, unprogrammed, all 0xFF) give
            // DateTime.MinValue.
            get { return Utils.IsValidDate(this.FlashCentury * 100 + this.FlashYear, this.FlashMonth, this.FlashDay) && Utils.IsValidTime(this.FlashHour, this.FlashMinute, this.FlashSecond) ? new DateTime(this.FlashCentury * 100 + this.FlashYear, this.FlashMonth, this.FlashDay, this.FlashHour, this.FlashMinute, this.FlashSecond) : DateTime.MinValue; }
            set
            {
                this.FlashCentury = (byte)(value.Year / 100);
                this.FlashYear = (byte)(value.Year % 100);
                this.FlashMonth = (byte)value.Month;
                this.FlashDay = (byte)value.Day;
                this.FlashHour = (byte)value.Hour;
                this.FlashMinute = (byte)value.Minute;
                this.FlashSecond = (byte)value.Second;
            }
        }
        /// <summary>Get or set the physical address of this board (Ethernet only).</summary>
        public PhysicalAddress FlashMac
        {
            get { return new PhysicalAddress(Bytes.Extract(this.Data, 16, 6)); }
            set
            {
                var bytes = value.GetAddressBytes();
                // At most 6 bytes are copied; a shorter address leaves the remaining bytes
                // unchanged, which are zero after Initialize.
                Buffer.BlockCopy(bytes, 0, this.Data, 16, Math.Min(6, bytes.Length));
            }
        }
        public string FlashUser
        {
            // The user name field covers bytes 22 to 67, 46 bytes in all, so longer user and
            // machine names are limited by Strings.ToNullTerminated.
            get { return Strings.FromNullTerminated(this.Data, 22, 46); }
            set { Strings.ToNullTerminated(value, this.Data, 22, 46); }
        }

        public void Initialize(byte year, byte week, ushort board)
        {
            // Clear whole OTP area
            Array.Clear(this.Data, 0, this.Data.Length);

            this.StructureVersion = OtpArea.STRUCTURE_VERSION;
            this.BuildYear = year;
            this.BuildWeek = week;
            this.BoardVersion = board;
            this.FlashTimestamp = DateTime.Now;
            // Check for available Ethernet cards and use MAC address of the first one found
            foreach (var card in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only the first Ethernet interface in enumeration order is used; with none
                // present, the MAC bytes stay zero.
                if (card.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    this.FlashMac = card.GetPhysicalAddress();
                    break;
                }
            }
            this.FlashUser = String.Format("{0} on {1}", Environment.UserName, Environment.MachineName);
        }
    }
}
