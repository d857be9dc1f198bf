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
		public static readonly DependencyProperty ContentZoomProperty = DependencyProperty.Register("ContentZoom", typeof(double), typeof(ZoomWindow), new PropertyMetadata(1.0));

		public double ContentZoom
		{
			get { return (double)GetValue(ContentZoomProperty); }
			set { SetValue(ContentZoomProperty, value); }
		}
	}
}
