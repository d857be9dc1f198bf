using System;
using System.Windows;
using System.Windows.Controls;

namespace Selvinex.WPF
{
	/// <summary>
	/// Button showing Text as its caption and raising Click as a WpfButtonClick.
	/// </summary>
	internal class WpfButton : ContentControl
	{
		private Button core = new Button();
		private Action<WpfButtonClick> click = delegate {};

		public WpfButton()
		{
			Content = core;
			core.Click += OnCoreClick;
		}

		/// <summary>
		/// Caption of the button.
		/// </summary>
		public string Text
		{
			get { return core.Content as string; }
			set { core.Content = value; }
		}

		public event Action<WpfButtonClick> Click { add { click += value; } remove { click -= value; } }

		private void OnCoreClick(object sender, RoutedEventArgs e)
		{
			click(new WpfButtonClick(this));
		}
	}
}
