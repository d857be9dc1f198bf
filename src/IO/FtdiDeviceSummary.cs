using System;

namespace Selvinex.IO
{
	/// Identity of one entry of the FTDI device list.
	struct FtdiDeviceSummary
	{
		/// Position in the FTDI device list.
		public Byte Index { get; set; }
		/// USB vendor identifier.
		public UInt16 Vid { get; set; }
		/// USB product identifier.
		public UInt16 Pid { get; set; }
		/// Name of the FTDI chip type.
		public String Chip { get; set; }
		/// USB serial number.
		public String Serial { get; set; }
		/// USB product description.
		public String Description { get; set; }
	}
}
