/*
 * Declares five indicator colours as 0xRRGGBB. Green here is 0x75bb3b, not the 0x009263 used by
 * the other schemes.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selvinex.GUI {
	#region SelvinexIndicatorColor Enumeration

	enum SelvinexIndicatorColor : int {
		Cyan							= 0x009ee0,
		Green							= 0x75bb3b,
		Orange						= 0xce6400,
		Gold							= 0xd8ba22,
		Pink							= 0xd2006f
	}

	#endregion

}
