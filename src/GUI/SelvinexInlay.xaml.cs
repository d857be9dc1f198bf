/*
 * Declares the inlay colour scheme and the direction of the inlay's opacity.
 */
using System.Windows;
using System.Windows.Controls;

namespace Selvinex.GUI {
	#region SelvinexInlayColorScheme Enumeration

	/// <summary>
	/// Same members and values as SelvinexCheckBoxColorScheme.
	/// </summary>
	enum SelvinexInlayColorScheme : int {
		Blue							= 0x003d6a,
		Brown							= 0x4f1300,
		Cyan							= 0x009ee0,
		Gold							= 0xd8ba22,
		Gray							= 0x3f3f3f,
		Green							= 0x009263,
		Pink							= 0xd2006f,
		Purple						= 0x750067,
		Red							= 0xa10000,
		Orange						= 0xce6400
	}

	#endregion

	#region SelvinexInlayOpacityType Enumeration

	/// <summary>
	/// Values run 0 to 3, and each direction's reverse is two steps away, e.g. TopToBottom 0 and
	/// BottomToTop 2.
	/// </summary>
	enum SelvinexInlayOpacityType : int {
		TopToBottom						= 0,
		LeftToRight						= 1,
		BottomToTop						= 2,
		RightToLeft						= 3
	}

	#endregion
}
