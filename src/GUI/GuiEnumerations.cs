/*
 * Declares the GUI colour schemes and the dialog picture kinds. Colours are 24-bit 0xRRGGBB values
 * taken from the brand palette.
 */
namespace Selvinex.GUI {

	#region Enumerations

	/// <summary>
	/// Each value equals a SelvinexColorBrandDye entry, e.g. Blue is PrimaryDarkBlue 0x003d6a,
	/// Azure is LayoutAzure 0xeaf2f9 and Red is SecondaryMaroon 0xa10000.
	/// </summary>
	enum SelvinexButtonColorScheme : int {
		Azure							= 0xeaf2f9,
		Blue							= 0x003d6a,
		Cyan							= 0x009ee0,
		Gray							= 0x3f3f3f,
		Green							= 0x009263,
		Lavender						= 0xd7e2ed,
		Red							= 0xa10000,
		Orange						= 0xce6400,
		Brown							= 0x4f1300,
		Purple						= 0x750067
	}

	enum SelvinexColorBrandDye : int {
		PrimaryDarkBlue				= 0x003d6a,
		PrimaryCyan100					= 0x009ee0,
		PrimaryText						= 0xffffff,
		LayoutCyan70					= 0x1bbbe9,
		LayoutCyan50					= 0x84d0f0,
		LayoutCyan35					= 0xb0dff5,
		LayoutAzure						= 0xeaf2f9,
		LayoutLavender					= 0xd7e2ed,
		LayoutText						= 0x191919,
		SecondaryDeepPink				= 0xd2006f,
		SecondaryGreen					= 0x75bb3b,
		SecondaryDarkGray				= 0x3f3f3f,
		SecondaryDeepGreen			= 0x009263,
		SecondaryMaroon				= 0xa10000,
		SecondaryPurple				= 0x750067,
		SecondaryDarkOrange			= 0xce6400,
		SecondaryGold					= 0xd8ba22,
		SecondaryGray					= 0x999999,
		SecondaryDarkBrown			= 0x4f1300
	}

	enum SelvinexDialogPicture : int {
		None							=   0,
		Info							=   1,
		Question						=   2,
		Warning						=   3,
		Error							=   4
	}

	#endregion
}
