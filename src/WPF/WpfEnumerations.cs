using System;

namespace Selvinex.WPF
{
	#region Enumerations

	/// <summary>
	/// Picture at the left edge of a WpfMessageDialog; None is the default.
	/// </summary>
	internal enum WpfMessageDialogPicture : int
	{
		None							=   0
	}

	/// <summary>
	/// Button set of a WpfMessageDialog; Ok is the default.
	/// </summary>
	internal enum WpfMessageDialogButtons : int
	{
		Ok								=   0
	}

	/// <summary>
	/// Result of a WpfMessageDialog; None is the default and the result of Escape.
	/// </summary>
	internal enum WpfMessageDialogResult : int
	{
		None							=   0
	}

	/// <summary>
	/// Port families WpfPortDialog searches; flags, one per branch of WpfPortDialogTask.
	/// </summary>
	[Flags]
	internal enum WpfPortDialogFilter : int
	{
		GenericSerial					= 0x0001,
		SelvinexSerial					= 0x0002,
		EsdCan							= 0x0004,
		VectorCan						= 0x0008,
		PeakCan						= 0x0010,
		IxxatCan						= 0x0020,
		SoftingCan						= 0x0040,
		HilscherProfibus				= 0x0080,
		SiemensProfibus				= 0x0100,
		HilscherProfinet				= 0x0200,
		SingleSelvinexUsbByName		= 0x0400,
		SingleSelvinexUsbByIndex		= 0x0800,
		MultiSelvinexUsb				= 0x1000
	}

	#endregion
}
