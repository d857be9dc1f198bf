using System.Windows.Controls;

namespace Selvinex.WPF
{
	/// <summary>
	/// Group box whose header is the Text.
	/// </summary>
	internal class WpfGroupBox : GroupBox
	{
		public string Text
		{
			set { Header = value; }
		}
	}
}
