/*
 * Holds the decoded fields of three TrueType font tables, head, hhea and maxp, as classes with
 * public fields and no behaviour. The fields follow each table's stored order and integer widths.
 * The 32-bit Fixed version numbers are kept as uint and the 64-bit date fields as long. Nothing
 * here reads or checks the values.
 */
using System;

namespace Selvinex.Foreign.PdfFileWriter {
	#region headTable

	class headTable {

		public uint TableVersion;
		public uint FontRevision;
		public uint ChecksumAdjustment;
		public uint MagicNumber;
		public ushort Flags;
		public ushort UnitsPerEm;
		public long TimeCreated;
		public long TimeModified;
		public short xMin;
		public short yMin;
		public short xMax;
		public short yMax;
		public ushort MacStyle;
		public ushort LowestRecPPEM;
		public short FontDirectionHint;
		/// <summary>
		/// 0 means the loca table holds 16-bit offsets and 1 means 32-bit.
		/// </summary>
		public short IndexToLocFormat;
		public short glyphDataFormat;
	}

	#endregion

	#region hheaTable

	class hheaTable {

		public uint TableVersion;
		public short Ascender;
		public short Descender;
		public short LineGap;
		public ushort advanceWidthMax;
		public short minLeftSideBearing;
		public short minRightSideBearing;
		public short xMaxExtent;
		public short caretSlopeRise;
		public short caretSlopeRun;
		public short caretOffset;
		public short Reserved1;
		public short Reserved2;
		public short Reserved3;
		public short Reserved4;
		public short metricDataFormat;
		public ushort numberOfHMetrics;
	}

	#endregion

	#region maxpTable

	class maxpTable {

		public uint TableVersion;
		public ushort numGlyphs;
		public ushort maxPoints;
		public ushort maxContours;
		public ushort maxCompositePoints;
		public ushort maxCompositeContours;
		public ushort maxZones;
		public ushort maxTwilightPoints;
		public ushort maxStorage;
		public ushort maxFunctionDefs;
		public ushort maxInstructionDefs;
		public ushort maxStackElements;
		public ushort maxSizeOfInstructions;
		public ushort maxComponentElements;
		public ushort maxComponentDepth;
	}

	#endregion

}
