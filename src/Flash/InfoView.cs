using System;
using System.Linq;
using System.Text;
using Selvinex.Common;

namespace Selvinex.Flash
{
    /// <summary>Parses a raw byte array containing an &quot;InfoView&quot; and gives access to its contents.</summary>
    public class InfoView
    {
        /// <summary>Randomly chosen constant for our InfoView sector. This constant can also be used to e.g. scan up to 8k of data for an InfoView structure in EEPROM.</summary>
        public const string START_SIGN = "Ann_Robbie_DEFAULT";
        /// <summary>Amount of bytes belonging to the InfoView structure.</summary>
        public const byte DATA_LENGTH = 214;
        // ---
        private byte[] sourceData;
        private int sourceOffset;
        private int sectorIndex;
        private FirmwareSettings firmware;

        /// <summary>Creates an instance of this class from the specified byte array.<para>Remember that the InfoView sector is located at the start of the sector, and this structure consumes 214 bytes.</para></summary>
        /// <exception cref="Common.ErrorInfo">Thrown when the board type of the specified InfoView structure is not supported.</exception>
        /// <param name="data">Byte array containing the register or firmware or EEPROM data to be used as InfoView.</param>
        /// <param name="offset">Offset where the InfoView structure actually starts.</param>
        /// <param name="sector">Index of the sector the InfoView occupies. Needed for write operations.</param>
        public InfoView(byte[] data, int offset, int sector)
        {
            this.SourceData = data;
            this.SourceOffset = offset;
            this.SectorIndex = sector;

            // The board type decides which settings layout is read from the same bytes, so an
            // unknown or unsupported identifier must stop construction here rather than leave
            // FirmwareParameters null.
            if (InfoView.ParseBoardType(this.FirmwareIdentifier) == InfoViewBoardType.Pta)
            {
                // Pta boards with protocol version 4 or higher use the SixSettings layout;
                // versions up to 3 keep the older PtaSettings layout.
                if (this.ProtocolVersion > 3)
                    this.FirmwareParameters = new SixSettings(data, offset);
                else
                    this.FirmwareParameters = new PtaSettings(data, offset);
            }
            else if (InfoView.ParseBoardType(this.FirmwareIdentifier) == InfoViewBoardType.Eamv)
            {
                this.FirmwareParameters = new EamvSettings(data, offset);
            }
            else if (InfoView.ParseBoardType(this.FirmwareIdentifier) == InfoViewBoardType.Ddfi)
            {
                this.FirmwareParameters = new DdfiSettings(data, offset);
            }
            else
                throw new ErrorInfo(Localizer.GetString(InfoViewErrorCode.NotSupported, this.FirmwareIdentifier));
        }
        /// <summary>The byte array from which this InfoView instance originates.</summary>
        public byte[] SourceData
        {
            get { return this.sourceData; }
            private set { this.sourceData = value; }
        }
        /// <summary>Offset in the source array where this InfoView begins.</summary>
        public int SourceOffset
        {
            get { return this.sourceOffset; }
            private set { this.sourceOffset = value; }
        }
        /// <summary>Index of the sector the InfoView occupies. Needed for write operations.</summary>
        public int SectorIndex
        {
            get { return this.sectorIndex; }
            private set { this.sectorIndex = value; }
        }
        /// <summary>Provides access to the firmware configuration structure.</summary>
        public FirmwareSettings FirmwareParameters
        {
            get { return this.firmware; }
            private set { this.firmware = value; }
        }
        /// <summary>Gets the firmware version from the InfoView structure.</summary>
        public ushort FirmwareVersion
        {
            // Version fields are little-endian ushorts read with BitConverter, so this relies on
            // the host being little-endian like the board data.
            get { return BitConverter.ToUInt16(this.SourceData, this.SourceOffset + 2); }
        }
        /// <summary>Gets the protocol version from the InfoView structure.</summary>
        public ushort ProtocolVersion
        {
            get { return BitConverter.ToUInt16(this.SourceData, this.SourceOffset + 4); }
        }
        /// <summary>Gets the firmare identifier.</summary>
        public string FirmwareIdentifier
        {
            get
            {
                // The four identifier bytes are read in the order 152, 153, 150, 151, so the two
                // byte pairs are swapped before decoding; reading them in plain ascending order
                // would give a scrambled identifier.
                return Strings.FromNullTerminated(new byte[] {
                     this.SourceData[this.SourceOffset + 152],
                     this.SourceData[this.SourceOffset + 153],
                     this.SourceData[this.SourceOffset + 150],
                     this.SourceData[this.SourceOffset + 151] }).Trim();
                }
        }
        /// <summary>Tries to auto-detect the processor being used in the firmware.</summary>
        public FlashProgramTargetProcessor GuessedProcessor
        {
            get
            {
                // Only Eamv and Ddfi identifiers map to F28035; every other board type, including
                // ones added later, falls back to F281x.
                if (ParseBoardType(this.FirmwareIdentifier) == InfoViewBoardType.Eamv ||
                    ParseBoardType(this.FirmwareIdentifier) == InfoViewBoardType.Ddfi)
                {
                    return FlashProgramTargetProcessor.F28035;
                }
                else
                    return FlashProgramTargetProcessor.F281x;
            }
        }

        /// <summary>Scans the specified byte array for the magic &quot;Ann_Robbie&quot; constant to find the mentioned InfoView structure.</summary>
        /// <param name="data">Array containing the data to be scanned.<para>Can be any source like a whole sector, EEPROM image, or an entire firmware image file</para></param>
        /// <param name="start">Where to start scanning in the data array.</param>
        /// <param name="amount">Amount of bytes to scan after <paramref name="start"/> is reached.<para>Scanning 0 byte makes no sense, 1 means scanning &lt;start&gt; +1, and so on.</para></param>
        /// <param name="offset">Output value containing the byte offset of the first found instance of an &quot;InfoView&quot; structure, <b>or, if nothing is found, -1</b>.<para>If an InfoView structure is found, the offset position is already shifted to the start of the structure, so no additional processing is required!</para>
        /// <para>The parameter is passed by-reference, but you should check if the function returns &quot;true&quot; first.</para></param>
        public static bool FindOffset(byte[] data, int start, int amount, out int offset)
        {
            // The search covers only the start signature; the 214 data bytes follow directly after
            // it.
            offset = Bytes.Search(data, Encoding.ASCII.GetBytes(InfoView.START_SIGN), start, amount);
            // A match is accepted only if the signature plus the whole 214-byte structure fit
            // before the array ends, so later fixed-offset reads such as offset + 153 stay inside
            // the array.
            if ((offset >= 0) && ((data.Length - offset) >= InfoView.START_SIGN.Length + InfoView.DATA_LENGTH))
            {
                // The returned offset points just past the signature, at the first data byte,
                // which is what the InfoView constructor expects.
                offset += InfoView.START_SIGN.Length;   // Move searched-for string out of the way
                return true;
            }
            else
            {
                // If scan unsuccessful, or too less space available at end of array
                return false;
            }
        }
        /// <summary>Merges settings from the specified InfoView structure into this one.</summary>
        /// <exception cref="Common.ErrorInfo">Thrown when this InfoView cannot be merged with the specified one.</exception>
        /// <param name="info">The InfoView instance with the settings to be transferred.</param>
        public void CopySettingsFrom(InfoView info)
        {
            // Settings are copied only between identical structure types, because each settings
            // class interprets the same bytes differently.
            if (info.FirmwareParameters.StructureType == this.FirmwareParameters.StructureType)
            {
                this.FirmwareParameters.CopyFrom(info.FirmwareParameters);
            }
            else
            {
                throw new ErrorInfo(Localizer.GetString(
                    InfoViewErrorCode.IncompatibleSettings,
                    info.FirmwareParameters.StructureType,
                    this.FirmwareParameters.StructureType));
            }
        }
        /// <summary>Parses the specified identifier (generally extracted from an InfoView structure) and matches it to an
        /// internal (private) &quot;enum&quot;.</summary>
        public static InfoViewSoftwareCode ParseSoftwareCode(string identifier)
        {
            // Matching is exact and case-sensitive after trimming, so the lowercase "d" suffixes
            // are distinct from the digit codes; anything unlisted becomes Unknown. An identifier
            // holds four characters (InfoView bytes 150 to 153, the last four bytes of a module's
            // configuration), the code without its leading "F", e.g. "PTA0" for "FPTA0".
            switch ("F" + identifier.Trim())
            {
                case "FPTA0": return InfoViewSoftwareCode.Pta;
                case "FPTA1": return InfoViewSoftwareCode.PtaDebug;
                case "FPTA2": return InfoViewSoftwareCode.PtaDebug;
                case "FPTA3": return InfoViewSoftwareCode.PtaObsolete;
                case "FERS0": return InfoViewSoftwareCode.Ers;
                case "FERS1": return InfoViewSoftwareCode.ErsDebug;
                case "FERS2": return InfoViewSoftwareCode.ErsDebug;
                case "FEVG0": return InfoViewSoftwareCode.Evg;
                case "FEVG1": return InfoViewSoftwareCode.EvgDebug;
                case "FEVG2": return InfoViewSoftwareCode.EvgDebug;
                case "FWNT0": return InfoViewSoftwareCode.Wintertechnik;
                case "FWNT1": return InfoViewSoftwareCode.WintertechnikDebug;
                case "FEVA0": return InfoViewSoftwareCode.Eamv;
                case "FEVA1": return InfoViewSoftwareCode.EamvDebug;
                case "FVCU9": return InfoViewSoftwareCode.Vcu;
                case "FVCUd": return InfoViewSoftwareCode.VcuDebug;
                case "FPMK0": return InfoViewSoftwareCode.Ppu;
                case "FPMKd": return InfoViewSoftwareCode.PpuDebug;
                case "FSRU0": return InfoViewSoftwareCode.Sru;
                case "FSRUd": return InfoViewSoftwareCode.SruDebug;
                case "FAFA0": return InfoViewSoftwareCode.Mag;
                case "FAFAd": return InfoViewSoftwareCode.MagDebug;
                case "FSDF0": return InfoViewSoftwareCode.Ddfi;
                case "FSDFd": return InfoViewSoftwareCode.DdfiDebug;
                case "FCO00": return InfoViewSoftwareCode.PtaCanOpen;
                case "FCO01": return InfoViewSoftwareCode.PtaCanOpen;
                case "FCO0d": return InfoViewSoftwareCode.PtaCanOpenDebug;
                case "COD01": return InfoViewSoftwareCode.PtaCanOpenDebug;
                case "FCBE0": return InfoViewSoftwareCode.ErbCanOpen;
                case "FCBEd": return InfoViewSoftwareCode.ErbCanOpenDebug;
                case "FCWN0": return InfoViewSoftwareCode.LwaCanOpen;
                case "FCWNd": return InfoViewSoftwareCode.LwaCanOpenDebug;
            }

            return InfoViewSoftwareCode.Unknown;
        }
        /// <summary>Parses the specified identifier (generally extracted from an InfoView structure) and matches it to an
        /// internal (private) &quot;enum&quot;.</summary>
        public static InfoViewFirmwareType ParseFirmwareType(string identifier)
        {
            // The first enum value whose bits contain every bit of the code is returned, so the
            // declaration order of InfoViewFirmwareType decides ties.
            var code = ParseSoftwareCode(identifier);
            foreach (InfoViewFirmwareType type in Enum.GetValues(typeof(InfoViewFirmwareType)))
            {
                // If Unknown has the value zero, the very first enum value always matches, so
                // unknown identifiers do not reach the exception.
                if (((uint)type & (uint)code) == (uint)code) 
                    return type;
            }
            throw new ArgumentOutOfRangeException("identifier");
        }
        /// <summary>Parses the specified identifier (generally extracted from an InfoView structure) and matches it to an
        /// internal (private) &quot;enum&quot;.</summary>
        public static InfoViewBoardType ParseBoardType(string identifier)
        {
            var code = ParseSoftwareCode(identifier);
            // The same bit-containment rule as ParseFirmwareType applies, so the order of the
            // InfoViewBoardType values decides which type is returned.
            foreach (InfoViewBoardType type in Enum.GetValues(typeof(InfoViewBoardType)))
            {
                if (((uint)type & (uint)code) == (uint)code) 
                    return type;
            }
            throw new ArgumentOutOfRangeException("identifier");
        }
    }
}
