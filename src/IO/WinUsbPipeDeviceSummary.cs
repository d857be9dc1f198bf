using System;
using Selvinex.Wrapping;

namespace Selvinex.IO
{
    /// <summary>
    /// Device descriptor and string descriptors read when a WinUSB pipe is opened.
    /// </summary>
    internal class WinUsbPipeDeviceSummary
    {
        public WinusbDeviceDescriptor DeviceDescriptor { get; set; }
        public string ManufacturerName { get; set; }
        public string ProductName { get; set; }
        public string SerialNumber { get; set; }
    }
}
