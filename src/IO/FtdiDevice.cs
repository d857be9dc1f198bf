/*
 * Drives one FTDI device, chosen by its position in the driver's device list, through Ftd2xx
 * native calls whose status codes each pass through Ftd2xx.Assert. Open stores the native handle
 * that Close, Flush, Send, Receive, SetCommunicationParameters and both EEPROM methods pass back
 * to the driver, so it has to run before them. GetDeviceList turns the driver's list into
 * summaries, and Open reads it before opening to return the entry at Index. The EEPROM methods
 * copy FT232R settings to and from unmanaged string buffers, which are freed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Selvinex.Common;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
	class FtdiDevice
	{
		/// FTDI device vendor identifier.
		public const UInt16 FTDI_VID = 0x0403;

		/// <summary>
		/// Set only by FT_Open inside Open; until then it holds the default zero pointer.
		/// </summary>
		private IntPtr handle;
		private byte index;
		/// Access type of the Index property.
		public byte Index
		{
			get { return index; }
			private set { index = value; }
		}

		/// Creates a device at a position of the FTDI device list; nothing is opened yet.
		public FtdiDevice(byte index)
		{ Index = index; }


		/// <summary>
		/// The list is read before FT_Open, and list[Index] is read after it. So an Index at or
		/// past the list count throws IndexOutOfRangeException once FT_Open has already returned.
		/// </summary>
		public FtdiDeviceSummary Open()
		{ FtdiDeviceSummary[] list = GetDeviceList();
			Ftd2xx.Assert(Ftd2xx.FT_Open(Index, out handle));
			return list[Index]; }

		public void Close()
		{ Ftd2xx.Assert(Ftd2xx.FT_Close(handle)); }


		public void Flush()
		{ Ftd2xx.Assert(Ftd2xx.FT_Purge(handle, 0x1 | 0x2)); } 

		public void Send(byte[] data)
		{ UInt32 count;
			Ftd2xx.Assert(Ftd2xx.FT_Write(handle, data, data.Length, out count)); }

		public Boolean Receive(Int32 limit, out byte[] data)
		{ data = null;
			UInt32 count;
			// Reads no more than is queued or than limit allows. With 10 bytes queued and limit 4,
			// a 4-byte array is requested. A negative limit cast to UInt32 becomes very large, so
			// only the queue count caps the read.
			Ftd2xx.Assert(Ftd2xx.FT_GetQueueStatus(handle, out count));
			count = Math.Min(count, (UInt32)limit);
			if (count > 0)
			{ data = new byte[count];
				Ftd2xx.Assert(Ftd2xx.FT_Read(handle, data, (UInt32)data.Length, out count));
				// FT_Read can return fewer bytes than requested. Zero gives null, the same result
				// as an empty queue, and a shorter count trims the array with Extract.
				if (count == 0)
					data = null; else if (count < data.Length)
					data = data.Extract(0, (Int32)count); }
			return data != null; }


		/// <summary>
		/// Sets the baud rate, then the data, stop and parity characteristics, then the read and
		/// write timeouts. Each step is asserted, so a failure stops the later ones.
		/// </summary>
		public void SetCommunicationParameters(UInt32 rate, Byte bits, Byte stop, Byte parity, UInt32 read, UInt32 write)
		{ Ftd2xx.Assert(Ftd2xx.FT_SetBaudRate(handle, rate));
			Ftd2xx.Assert(Ftd2xx.FT_SetDataCharacteristics(handle, bits, stop, parity));
			Ftd2xx.Assert(Ftd2xx.FT_SetTimeouts(handle, read, write)); }

		/// <summary>
		/// The two signatures and the version are fixed header values. Four unmanaged buffers of
		/// 32, 16, 64 and 16 bytes receive the strings, which are then read with PtrToStringAnsi.
		/// </summary>
		public void ReadEepromFT232R(out FtdiDeviceCommonEeprom common, out FtdiDeviceExtensionFT232R extension)
		{ Ftd2xxEepromData eeprom = new Ftd2xxEepromData()
			{ Signature1 = 0x00000000,
				Signature2 = 0xFFFFFFFF,
				Version = 0x00000002,
				Manufacturer = Marshal.AllocHGlobal(32), // 0x20
				ManufacturerID = Marshal.AllocHGlobal(16), // 0x10
				Description = Marshal.AllocHGlobal(64), // 0x40
				SerialNumber = Marshal.AllocHGlobal(16) }; // 0x10
			// The strings are copied into managed strings inside the try, so the finally can free
			// the buffers whether the read succeeds or Assert throws.
			try
			{ Ftd2xx.Assert(Ftd2xx.FT_EE_Read(handle, ref eeprom));
				common = new FtdiDeviceCommonEeprom()
				{ VendorIdentifier = eeprom.VendorID,
					ProductIdentifier = eeprom.ProductID,
					ManufacturerName = Marshal.PtrToStringAnsi(eeprom.Manufacturer),
					ManufacturerIdentifier = Marshal.PtrToStringAnsi(eeprom.ManufacturerID),
					DeviceName = Marshal.PtrToStringAnsi(eeprom.Description),
					SerialNumber = Marshal.PtrToStringAnsi(eeprom.SerialNumber),
					MaximumPower = eeprom.MaxPower,
					PlugAndPlay = Convert.ToBoolean(eeprom.PnP),
					SelfPowered = Convert.ToBoolean(eeprom.SelfPowered),
					RemoteWakeup = Convert.ToBoolean(eeprom.RemoteWakeup) };
				// Convert.ToBoolean maps any nonzero byte to true, so only zero reads as false.
				extension = new FtdiDeviceExtensionFT232R()
				{ UseExternalOscillator = Convert.ToBoolean(eeprom.UseExtOsc),
					HighDriveIO = Convert.ToBoolean(eeprom.HighDriveIOs),
					EndpointSize = eeprom.EndpointSize,
					PullDownEnabled = Convert.ToBoolean(eeprom.PullDownEnableR),
					SerialNumberEnabled = Convert.ToBoolean(eeprom.SerNumEnableR),
					InvertTXD = Convert.ToBoolean(eeprom.InvertTXD),
					InvertRXD = Convert.ToBoolean(eeprom.InvertRXD),
					InvertRTS = Convert.ToBoolean(eeprom.InvertRTS),
					InvertCTS = Convert.ToBoolean(eeprom.InvertCTS),
					InvertDTR = Convert.ToBoolean(eeprom.InvertDTR),
					InvertDSR = Convert.ToBoolean(eeprom.InvertDSR),
					InvertDCD = Convert.ToBoolean(eeprom.InvertDCD),
					InvertRI = Convert.ToBoolean(eeprom.InvertRI),
					CBus0 = eeprom.Cbus0,
					CBus1 = eeprom.Cbus1,
					CBus2 = eeprom.Cbus2,
					CBus3 = eeprom.Cbus3,
					CBus4 = eeprom.Cbus4,
					UseVCP = Convert.ToBoolean(eeprom.RIsD2XX) }; }
			finally
			{ Marshal.FreeHGlobal(eeprom.Manufacturer);
				Marshal.FreeHGlobal(eeprom.ManufacturerID);
				Marshal.FreeHGlobal(eeprom.Description);
				Marshal.FreeHGlobal(eeprom.SerialNumber); } }

		/// <summary>
		/// StringToHGlobalAnsi allocates unmanaged copies of the four strings, and Convert turns
		/// each bool into 0 or 1 for the native structure.
		/// </summary>
		public void WriteEepromFT232R(FtdiDeviceCommonEeprom common, FtdiDeviceExtensionFT232R extension)
		{ Ftd2xxEepromData eeprom = new Ftd2xxEepromData()
			{ Signature1 = 0x00000000,
				Signature2 = 0xFFFFFFFF,
				Version = 0x00000002,
				VendorID = common.VendorIdentifier,
				ProductID = common.ProductIdentifier,
				Manufacturer = Marshal.StringToHGlobalAnsi(common.ManufacturerName),
				ManufacturerID = Marshal.StringToHGlobalAnsi(common.ManufacturerIdentifier),
				Description = Marshal.StringToHGlobalAnsi(common.DeviceName),
				SerialNumber = Marshal.StringToHGlobalAnsi(common.SerialNumber),
				MaxPower = common.MaximumPower,
				PnP = Convert.ToUInt16(common.PlugAndPlay),
				SelfPowered = Convert.ToUInt16(common.SelfPowered),
				RemoteWakeup = Convert.ToUInt16(common.RemoteWakeup),
				UseExtOsc = Convert.ToByte(extension.UseExternalOscillator),
				HighDriveIOs = Convert.ToByte(extension.HighDriveIO),
				EndpointSize = extension.EndpointSize,
				PullDownEnableR = Convert.ToByte(extension.PullDownEnabled),
				SerNumEnableR = Convert.ToByte(extension.SerialNumberEnabled),
				InvertTXD = Convert.ToByte(extension.InvertTXD),
				InvertRXD = Convert.ToByte(extension.InvertRXD),
				InvertRTS = Convert.ToByte(extension.InvertRTS),
				InvertCTS = Convert.ToByte(extension.InvertCTS),
				InvertDTR = Convert.ToByte(extension.InvertDTR),
				InvertDSR = Convert.ToByte(extension.InvertDSR),
				InvertDCD = Convert.ToByte(extension.InvertDCD),
				InvertRI = Convert.ToByte(extension.InvertRI),
				Cbus0 = extension.CBus0,
				Cbus1 = extension.CBus1,
				Cbus2 = extension.CBus2,
				Cbus3 = extension.CBus3,
				Cbus4 = extension.CBus4,
				RIsD2XX = Convert.ToByte(extension.UseVCP) };
			// The buffers are freed even when FT_EE_Program fails, and only after the native call
			// has used them.
			try
			{ Ftd2xx.Assert(Ftd2xx.FT_EE_Program(handle, ref eeprom)); }
			finally
			{ Marshal.FreeHGlobal(eeprom.Manufacturer);
				Marshal.FreeHGlobal(eeprom.ManufacturerID);
				Marshal.FreeHGlobal(eeprom.Description);
				Marshal.FreeHGlobal(eeprom.SerialNumber); } }

		public static FtdiDeviceSummary[] GetDeviceList()
		{ List<FtdiDeviceSummary> list = new List<FtdiDeviceSummary>();
			UInt32 count;
			// FT_CreateDeviceInfoList makes the driver build its list, and FT_GetDeviceInfoList
			// then fills devices. The loop bound is the count from this second call.
			Ftd2xx.Assert(Ftd2xx.FT_CreateDeviceInfoList(out count));
			Ftd2xxDeviceList devices;
			Ftd2xx.Assert(Ftd2xx.FT_GetDeviceInfoList(out devices, out count));
			for (UInt32 i = 0; i < count; i++)
			{ FtdiDeviceSummary item = default(FtdiDeviceSummary);
				item.Index = (Byte)i;
				// The upper 16 bits of Id hold the vendor and the lower 16 the product. For Id
				// 0x04031234, Vid is 0x0403 and Pid is 0x1234.
				item.Vid = (UInt16)(devices.Devices[i].Id >> 16);
				item.Pid = (UInt16)(devices.Devices[i].Id >> 0);
				item.Chip = devices.Devices[i].Chip.ToString();
				item.Serial = devices.Devices[i].Serial;
				item.Description = devices.Devices[i].Description;
				list.Add(item); }
			return list.ToArray(); }
	}
}
