using System;

namespace Selvinex.IO
{
	/// EEPROM settings of the FT232R chip.
	class FtdiDeviceExtensionFT232R
	{
		public Boolean UseExternalOscillator { get; set; }
		public Boolean HighDriveIO { get; set; }
		/// <summary>
		/// EndpointSize is a raw byte, and no range is checked here.
		/// </summary>
		public Byte EndpointSize { get; set; }
		public Boolean PullDownEnabled { get; set; }
		public Boolean SerialNumberEnabled { get; set; }
		public Boolean InvertTXD { get; set; }
		public Boolean InvertRXD { get; set; }
		public Boolean InvertRTS { get; set; }
		public Boolean InvertCTS { get; set; }
		public Boolean InvertDTR { get; set; }
		public Boolean InvertDSR { get; set; }
		public Boolean InvertDCD { get; set; }
		public Boolean InvertRI { get; set; }
		/// <summary>
		/// CBus0 to CBus4 each hold a raw byte code for one of the five CBUS pins.
		/// </summary>
		public Byte CBus0 { get; set; }
		public Byte CBus1 { get; set; }
		public Byte CBus2 { get; set; }
		public Byte CBus3 { get; set; }
		public Byte CBus4 { get; set; }
		public Boolean UseVCP { get; set; }
	}
}
