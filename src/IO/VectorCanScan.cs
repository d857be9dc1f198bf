namespace Selvinex.IO;

using Selvinex.Common;
using Selvinex.Wrapping;

using System.Collections.Generic;

/// <summary>
///     Communication port scanning task for Vector XL device CAN channels.
///     Stores indexes of available devices in an array and provides static method to obtain directly them.
/// </summary>
internal class VectorCanScan : TaskThread
{
    /// <summary>
    ///     Array containing available devices resulting from scan.
    /// </summary>
    public byte[] Result = new byte[0];

    /// <summary>
    ///     Initializes a new instance of the VectorCanScan class.
    /// </summary>
    public VectorCanScan()
    {
    }

    /// <summary>
    ///     The method executed by the scanning thread.
    /// </summary>
    protected override void ExecuteTask() => Result = GetAvailable();
    /// <summary>
    ///     Finds Vector XL device CAN channels (indexes) available for use.
    /// </summary>
    /// <returns> Array containing available devices </returns>
    public static byte[] GetAvailable()
    {
        var devices = new List<byte>();
        // Each scan opens and closes the driver itself, so it does not depend on any open port; a
        // driver that fails to open yields an empty result.
        if (Vxlapi.xlOpenDriver() == VxlapiReturnCode.Ok)
        {
            var configuration = default(VxlapiDriverConfiguration);
            if (Vxlapi.xlGetDriverConfig(ref configuration) == VxlapiReturnCode.Ok)
                foreach (var channel in configuration.Channels)
                    if (channel.BusOptions.Bus == VxlapiBusType.Can)
                        if (channel.ChannelType != VxlapiHardwareType.Virtual)
                            devices.Add(channel.ChannelIndex);
            // The driver is closed even when reading the configuration fails.
            _ = Vxlapi.xlCloseDriver();
        }
        return devices.ToArray();
    }
}
