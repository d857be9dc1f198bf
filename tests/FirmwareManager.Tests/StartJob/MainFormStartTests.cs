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
		private static string Caption(Form form, string name) => form.Controls.Find(name, true)[0].Text;

		private static void WithMainForm(string culture, System.Action<MainForm> check)
		{
			var previous = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
			try {
				using (var form = new MainForm()) {
					form.Show();
					check(form);
					form.Close();
				}
			}
			finally {
				Thread.CurrentThread.CurrentCulture = previous;
			}
		}

		[Fact]
		public void MainWindowShowsEnglishCaptions()
		{
			WithMainForm("en-US", form => {
				Assert.Equal("Load...", Caption(form, "selvinexButtonLoad"));
				Assert.Equal("Settings", Caption(form, "selvinexGroupBoxSettings"));
				// without /sm the supervisor buttons stay hidden
				Assert.False(form.Controls.Find("selvinexButtonSmp", true)[0].Visible);
			});
		}

		[Fact]
		public void MainWindowShowsGermanCaptions()
		{
			WithMainForm("de-DE", form => Assert.Equal("Einstellungen", Caption(form, "selvinexGroupBoxSettings")));
		}
	}
}
