using System;
using Selvinex.Common;
using Selvinex.Communication;
using System.Collections.Generic;

namespace Selvinex.Flash
{
  /// <summary>
  /// The ti firmware class.
  /// </summary>
  internal class TiFirmware
  {
    /// <summary>
    /// Gets the content of the tms320 firmware
    /// </summary>
    public byte[] Data
    {
      get { return this._data; }

      private set { this._data = value; }
    }

    /// <summary>
    /// Gets the tms320 processor type
    /// </summary>
    public TiProcessor Processor
    {
      get { return this._processor; }

      private set { this._processor = value; }
    }

    /// <summary>
    /// Gets the tms320 firmware sections
    /// </summary>
    public TiFirmwareSection[] Sections
    {
      get { return this._sections; }

      private set { this._sections = value; }
    }

    /// <summary>
    /// Gets the length of the tms320 firmware in bytes
    /// </summary>
    public int Length
    {
      get { return this._length; }

      private set { this._length = value; }
    }

    /// <summary>
    /// Gets the entry point of the tms320 firmware
    /// </summary>
    public int EntryPoint
    {
      get { return this._entryPoint; }

      private set { this._entryPoint = value; }
    }

    /// <summary>
    /// Gets the mask of sectors the firmware occupies
    /// </summary>
    public uint SectorMask
    {
      get { return this._sectorMask; }

      private set { this._sectorMask = value; }
    }

    /// <summary>
    /// Gets the list of sectors the firmware occupies
    /// </summary>
    public string SectorList
    {
      get { return this._sectorList; }

      private set { this._sectorList = value; }
    }

    /// <summary>
    /// Gets the number of sectors the firmware occupies
    /// </summary>
    public int SectorCount
    {
      get { return this._sectorCount; }

      private set { this._sectorCount = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the firmware object is using a coff file or not
    /// </summary>
    public bool CoffFormat
    {
      get { return this.Sections[0].Offset != 0; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiFirmware"/> class.
    /// The constructor.
    /// </summary>
    /// <param name="data">
    /// The data containing a tms320 firmware
    /// </param>
    public TiFirmware(byte[] data)
    {
      // The caller's array is cloned, so later changes to it do not alter the parsed image.
      this.Data = (byte[])data.Clone();
      List<TiFirmwareSection> sections = new List<TiFirmwareSection>();
      // Images whose first 16-bit word is not 0xC2 are treated as raw; all others must pass the
      // object-file header checks below.
      if (BitConverter.ToUInt16(this.Data, 0) != 0xC2) // raw
      {
        this.Processor = new TiProcessor(TiProcessorType.F281X);
        // Sectors are walked from last to first, so raw sections are laid out in the file in
        // descending sector index.
        for (int i = this.Processor.GetNumberOfSectors() - 1; i >= 0; --i)
        {
          // Each raw section starts at the running Length, so offsets are contiguous; sector
          // lengths are doubled, converting 16-bit words to bytes.
          sections.Add(new TiFirmwareSection(this.Processor.GetSectorChar(i).ToString(), this.Processor.GetSectorAddress(i), this.Length, this.Processor.GetSectorLength(i) * 2));
          this.Length += sections[sections.Count - 1].Length;
        }

        this.Sections = sections.ToArray();
        // The entry point is read from 20 bytes before the end of the raw image as two 16-bit
        // halves, high word first, then halved to become a word address.
        this.EntryPoint = ((BitConverter.ToUInt16(this.Data, this.Length - 20) << 16) | BitConverter.ToUInt16(this.Data, this.Length - 18)) / 2;
      }
      else if (BitConverter.ToUInt16(this.Data, 16) == 0x001C)
      {
        // Only this target identifier is accepted; any other value is rejected before sections are
        // read.
        if (BitConverter.ToUInt16(this.Data, 20) != 0x009D)
        {
          throw new ErrorInfo(Localizer.GetString(TiFirmwareErrorCode.UnsupportedTarget));
        }

        // The string table follows the symbol table: symbol table offset plus 18 bytes per symbol,
        // e.g. 0x400 + 10 * 18 = 0x4B4.
        int rawDataOffset = BitConverter.ToInt32(this.Data, 8) + (BitConverter.ToInt32(this.Data, 12) * 18);
        for (ushort i = 0; i < BitConverter.ToUInt16(this.Data, 2); ++i)
        {
          // Section headers are 48 bytes each; the stored size is in words and is doubled to
          // bytes.
          int sectionLength = BitConverter.ToInt32(this.Data, (i * 48) + 66) * 2;
          int sectionOffset = BitConverter.ToInt32(this.Data, (i * 48) + 70);
          // Sections are kept only with nonzero size and file offset, and with none of flag bits
          // 0, 1 and 4 set.
          if (sectionLength > 0 && sectionOffset > 0  && (BitConverter.ToUInt32(this.Data, (i * 48) + 90) & (1 << 0 | 1 << 1 | 1 << 4)) == 0)
          {
            int sectionAddress = BitConverter.ToInt32(this.Data, (i * 48) + 62);
            string sectionName = Strings.FromNullTerminated(this.Data, (i * 48) + 50, 8);
            // An empty inline name means the name lives in the string table, at the offset stored
            // in the header.
            if (sectionName == string.Empty)
            {
              sectionName = Strings.FromNullTerminated(this.Data, rawDataOffset + BitConverter.ToInt32(this.Data, (i * 48) + 54), 255);
            }

            sections.Add(new TiFirmwareSection(sectionName, sectionAddress, sectionOffset, sectionLength));
            this.Length += sectionLength;
          }
        }

        // An object file with no kept sections cannot be flashed, so it is rejected here.
        if (sections.Count == 0)
        {
          throw new ErrorInfo(Localizer.GetString(TiFirmwareErrorCode.MissingFlashableData));
        }

        this.Sections = sections.ToArray();
        this.EntryPoint = BitConverter.ToInt32(this.Data, 38);
        string vendor = string.Empty;
        // The string table begins with a 4-byte total length; its null-terminated strings are
        // scanned for a known chip name, and the first match sets the processor.
        for (int i = 0; i < BitConverter.ToInt32(this.Data, rawDataOffset) - 4; ++i)
        {
          if (this.Data[rawDataOffset + i + 4] == 0)
          {
            // A string matching none of the chip names is discarded at its terminator and scanning
            // continues.
            if (vendor.Contains("TMS320F2810"))
            {
              this.Processor = new TiProcessor(TiProcessorType.F281X);
              break;
            }
            else if (vendor.Contains("F28035"))
            {
              this.Processor = new TiProcessor(TiProcessorType.F28035);
              break;
            }
            else if (vendor.Contains("F28069"))
            {
              this.Processor = new TiProcessor(TiProcessorType.F28069);
              break;
            }

            vendor = string.Empty;
          }
          else
          {
            vendor += (char)this.Data[rawDataOffset + i + 4];
          }
        }

        // Processor stays null only if no string named a supported chip.
        if (this.Processor == null)
        {
          throw new ErrorInfo(Localizer.GetString(TiFirmwareErrorCode.UnknownTarget));
        }
      }
      else
      {
        throw new ErrorInfo(Localizer.GetString(TiFirmwareErrorCode.MissingEntryPoint));
      }

      // A sector is marked once when any section starts in it, ends in it, or spans it completely;
      // section byte lengths are halved to match word addresses.
      for (int i = 0; i < this.Processor.GetNumberOfSectors(); ++i)
      {
        foreach (TiFirmwareSection section in this.Sections)
        {
          int address = this.Processor.GetSectorAddress(i);
          int length = this.Processor.GetSectorLength(i);
          if ((section.Address >= address && section.Address < address + length) || (section.Address + (section.Length / 2) > address && section.Address + (section.Length / 2) <= address + length) || (section.Address < address && section.Address + (section.Length / 2) > address + length))
          {
            this.SectorMask |= (uint)(1 << i);
            this.SectorList += this.Processor.GetSectorChar(i);
            ++this.SectorCount;
            // Stopping at the first overlapping section keeps each sector counted and listed only
            // once.
            break;
          }
        }
      }
    }

    /// <summary>
    /// The _data.
    /// </summary>
    private byte[] _data;

    /// <summary>
    /// The _processor.
    /// </summary>
    private TiProcessor _processor;

    /// <summary>
    /// The _sections.
    /// </summary>
    private TiFirmwareSection[] _sections;

    /// <summary>
    /// The _length.
    /// </summary>
    private int _length;

    /// <summary>
    /// The _entry point.
    /// </summary>
    private int _entryPoint;

    /// <summary>
    /// The _sector mask.
    /// </summary>
    private uint _sectorMask;

    /// <summary>
    /// The _sector list.
    /// </summary>
    private string _sectorList;

    /// <summary>
    /// The sector count
    /// </summary>
    private int _sectorCount;

    /// <summary>
    /// The find legacy info.
    /// </summary>
    /// <param name="result">
    /// The result.
    /// </param>
    /// <returns>
    /// The find legacy info.
    /// </returns>
    public bool FindLegacyInfo(out InfoView result)
    {
      result = null;
      foreach (TiFirmwareSection section in this.Sections)
      {
        int signatureOffset;
        if (InfoView.FindOffset(this.Data, section.Offset, section.Length, out signatureOffset))
        {
          for (int i = 0; i < this.Processor.GetNumberOfSectors(); i++)
          {
            // The signature's position is compared in bytes, with word addresses doubled, and the
            // InfoView.DATA_LENGTH bytes of the block must fit inside one sector.
            if ((section.Address * 2) + (signatureOffset - section.Offset) >= this.Processor.GetSectorAddress(i) * 2 && (section.Address * 2) + (signatureOffset - section.Offset) + InfoView.DATA_LENGTH <= (this.Processor.GetSectorAddress(i) + this.Processor.GetSectorLength(i)) * 2)
            {
              result = new InfoView(this.Data, signatureOffset, i);
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// The find build info.
    /// </summary>
    /// <param name="result">
    /// The result.
    /// </param>
    /// <returns>
    /// The find build info.
    /// </returns>
    public bool FindBuildInfo(out FirmwareBuildInfo result)
    {
      result = null;
      // Sections are searched from last to first, so the match in the highest-index section wins.
      for (int i = this.Sections.Length - 1; i >= 0; --i)
      {
        if (FirmwareBuildInfo.Find(this.Data, this.Sections[i].Offset, this.Sections[i].Length, out result))
        {
          return true;
        }
      }

      return false;
    }
  }
}
