using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using FirmwareManager;
using Xunit;

namespace FirmwareManager.Tests.StartJob
{
	/// <summary>The start: the real main window is created and loaded, and its captions come from the Localizer.</summary>
	public class MainFormStartTests
	{
		[Fact]
		public void MainWindowShowsItsCaptions()
		{
			var previous = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try {
				using (var form = new MainForm()) {
					form.Show();
					Control Find(string name) => form.Controls.Find(name, true)[0];
					Assert.Equal("Load...", Find("selvinexButtonLoad").Text);
					Assert.Equal("Settings", Find("selvinexGroupBoxSettings").Text);
					// without /sm the supervisor buttons stay hidden
					Assert.False(Find("selvinexButtonSmp").Visible);
					form.Close();
				}
			}
			finally {
				Thread.CurrentThread.CurrentCulture = previous;
			}
		}
	}
}
