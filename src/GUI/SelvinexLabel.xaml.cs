/*
 * Declares the label font profiles 0 to 3. The using aliases bind Colors and FontFamily to the
 * System.Windows.Media types.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selvinex.Common;
using Selvinex.Foreign.PdfFileWriter;
using Colors = System.Windows.Media.Colors;
using FontFamily = System.Windows.Media.FontFamily;

namespace Selvinex.GUI {
	#region SelvinexLabelFontProfile Enumeration

	enum SelvinexLabelFontProfile : int {
		Standard							= 0,
		Bold								= 1,
		Medium							= 2,
		Large								= 3
	}

	#endregion
}
