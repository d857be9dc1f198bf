using Selvinex.Common;

namespace Selvinex.WPF
{
	/// <summary>
	/// Raised by WpfButton on a click; Sender is the button.
	/// </summary>
	internal class WpfButtonClick : TimeEvent
	{
		public WpfButtonClick(object sender)
			: base(sender)
		{
		}
	}
}
