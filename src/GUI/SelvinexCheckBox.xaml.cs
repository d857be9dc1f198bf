using System.Windows;
using System.Windows.Controls;

namespace Selvinex.GUI {
	#region SelvinexCheckBoxColorScheme Enumeration

	/// <summary>
	/// Each value is the SelvinexColorBrandDye entry of the same shade, in 0xRRGGBB.
	/// </summary>
	enum SelvinexCheckBoxColorScheme : int {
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
}
