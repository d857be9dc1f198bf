using System.Windows;

namespace Selvinex.WPF
{
	/// <summary>
	/// Window the dialogs are anchored to; each dialog copies the anchor's ContentZoom.
	/// </summary>
	internal class ZoomWindow : Window
	{
		/// <summary>
		/// The dialogs divide by it, so it starts at 1.
		/// </summary>
		public double ContentZoom { get; set; } = 1.0;
	}
}
