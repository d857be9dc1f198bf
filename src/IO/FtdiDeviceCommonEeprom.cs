using System;

namespace Selvinex.IO
{
	/// EEPROM settings that every FTDI chip type has.
	class FtdiDeviceCommonEeprom
	{
		public UInt16 VendorIdentifier { get; set; }
		public UInt16 ProductIdentifier { get; set; }
		public String ManufacturerName { get; set; }
		public String ManufacturerIdentifier { get; set; }
		public String DeviceName { get; set; }
		public String SerialNumber { get; set; }
		/// Maximum bus current in milliamperes.
		public UInt16 MaximumPower { get; set; }
		public Boolean PlugAndPlay { get; set; }
		public Boolean SelfPowered { get; set; }
		public Boolean RemoteWakeup { get; set; }
	}
}
