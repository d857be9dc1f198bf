/*
 * Opens FlashForm with a settings-read job while no module answers and checks which port the form
 * offers. It then clicks Execute and waits until the check list has been logged. Finally it
 * compares the log lines, stripped of their bracketed prefix, with the expected messages.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.GUI;
using Selvinex.IO;
using Xunit;

namespace FirmwareManager.Tests.FlashJob
{
	/// <summary>FlashForm as MainForm opens it: the ports it lists, the one it launches with, and the log of a job that fails.</summary>
	public class FlashFormTests
	{
		[Fact]
		public void ExecuteOpensTheListedPortAndLogsTheCheckListWhenNoModuleAnswers()
		{
			using (new StandIn(null))
			using (var owner = new Form())
			using (var form = new FlashForm("Read settings", new ReadInfo(FlashProgramTargetProcessor.F281x), new Settings(owner))) {
				form.Show();
				Control Find(string name) => form.Controls.Find(name, true)[0];
				var log = (SelvinexRichTextBox)Find("selvinexRichTextBox");
				// Built with the baud rate the form shows, so the text matches what PortOpened
				// logs.
				string port = new SelvinexSerial(SelvinexSerial.Find()[0], (SerialPortBaudRate)int.Parse(Find("selvinexDropDownListBaudRate").Text)).ToString();
				Assert.Equal(new SelvinexSerial(SelvinexSerial.Find()[0], SerialPortBaudRate.Baud9600).Name, Find("selvinexDropDownListPort").Text);

				((Button)Find("selvinexButtonExecute")).PerformClick();
				string[] checks = new[] { FlashTaskMessage.CheckJumper, FlashTaskMessage.CheckModule, FlashTaskMessage.CheckPortNumber,
					FlashTaskMessage.CheckPortOpen, FlashTaskMessage.CheckBaudRate }.Select(n => n.GetString()).ToArray();
				// Pumps the form's messages every 20 ms until the last check (CheckBaudRate) is
				// logged or 10 seconds pass.
				for (DateTime limit = DateTime.Now.AddSeconds(10); DateTime.Now < limit && !log.Lines.Any(l => l.EndsWith(checks[4])); Thread.Sleep(20))
					Application.DoEvents();

				// Drops everything up to "]" and one character more, so "[x] text" becomes "text".
				string[] lines = log.Lines.Select(l => l.Substring(l.IndexOf(']') + 2)).ToArray();
				Assert.Equal(FlashFormMessage.PortOpened.GetString(port), lines[0]);
				Assert.Contains(FlashTaskMessage.FlashModeFailed1.GetString(), lines);
				// The check list must end the log, in exactly this order.
				Assert.Equal(checks, lines.Skip(lines.Length - 5));
				form.Close();
			}
		}
	}
}
