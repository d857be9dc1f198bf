/*
 * Pairs a text with a brand dye; only this class can set either.
 */
namespace Selvinex.GUI
{
	class SelvinexTickerEntry
	{
		public string Text { get; private set; }
		public SelvinexColorBrandDye Dye { get; private set; }
	}
}
