/*
 * Dialog for choosing a communication port and its baud rate. The constructor starts a background
 * search that fills the task's Items with one entry per found device and rate, as the filter flags
 * allow. When the search finishes or fails, the interface list is filled with distinct port names.
 * Picking a name fills the rate list with that port's entries. Picking a rate sets Selection and
 * enables OK. Select shows the dialog modally and hands back the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.WPF
{
	internal partial class WpfPortDialog : ZoomWindow, IListener
	{
		/// <summary>
		/// A port's string form, matched two ways: by prefix against port names when the search
		/// ends, and by equality with an item's Port.ToString() when rates are listed.
		/// </summary>
		private string preselection;
		private WpfPortDialogTask task;
		
		private WpfPortDialog(string title, ZoomWindow anchor,
			string preselection, WpfPortDialogFilter filter)
		{
			InitializeComponent();

			Title = title;
			Owner = anchor;
			ContentZoom = anchor.ContentZoom;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;

			this.preselection = preselection;
			// The search starts before the window is shown, so its end event can arrive before or
			// after OnLoaded.
			task = new WpfPortDialogTask(this, filter);
			task.Launch();
		}

		public string Selection { get; private set; }

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			wpfGroupBoxInterface.Text = Localizer.GetString(LocalizerCaption.LabelCommunicationInterface);
			wpfComboBoxInterface.HintEmpty = Localizer.GetString(LocalizerCaption.HintSearching);
			
			wpfGroupBoxRate.Text = Localizer.GetString(LocalizerCaption.LabelBaudRate);
			wpfButtonOk.Text = Localizer.GetString(LocalizerCaption.ButtonOk);
			wpfButtonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
		}

		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (task.Running)
			{
				// Closing during a search stops the task so it does not keep running after the
				// dialog is gone.
				task.Terminate(0);
			}
		}
		
		public void OnEvent(TimeEvent e)
		{
			// Both outcomes fill the lists from whatever Items holds at that point.
			if (e is TaskThread.FinishEvent || e is TaskThread.FailEvent)
			{
				// Invoke runs the update on the window's dispatcher thread, where the combo boxes
				// may be touched, and blocks the caller until it completes.
				Dispatcher.Invoke(new Action(OnSearchFinished));
			}
		}

		private void OnSearchFinished()
		{
			// Set before filling, so an empty list shows that nothing was found rather than that
			// the search is still running.
			wpfComboBoxInterface.HintEmpty = Localizer.GetString(LocalizerCaption.HintNoneFound);

			foreach (WpfPortDialogItem item in task.Items)
			{
				// Items holds one entry per port and rate, so a name repeats, once for each rate.
				// This check adds each name only once.
				if (wpfComboBoxInterface.Items.Contains(item.Port.Name))
				{
					continue;
				}

				wpfComboBoxInterface.Items.Add(item.Port.Name);

				// If several names are prefixes of the preselection, the last one added stays
				// selected, because each match calls SelectLast again.
				if (preselection.StartsWith(item.Port.Name))
				{
					wpfComboBoxInterface.SelectLast();
				}
			}
		}

		private void OnInterfaceChanged(WpfComboBoxSelectionChanged e)
		{
			// Cleared first so that rates from the previously chosen interface do not pile up.
			wpfComboBoxRate.Items.Clear();

			List<WpfPortDialogItem> items = task.Items.FindAll(i => e.Item.Equals(i.Port.Name));

			items.ForEach(i => wpfComboBoxRate.Items.Add(i));
			
			WpfPortDialogItem preselect;

			// Precedence is the exact preselected port and rate, then the type's default rate,
			// then the first entry. For example, a serial preselection naming a different port
			// falls through to the 9600 baud item.
			if ((preselect = items.Find(i => i.Port.ToString() == preselection)) != null ||
				(preselect = items.Find(i => i.IsDefault)) != null)
			{
				wpfComboBoxRate.SelectedItem = preselect;
			}
			else
			{
				wpfComboBoxRate.SelectFirst();
			}

			// Port types without rates have a single entry per name, so for them the rate box
			// stays disabled.
			wpfComboBoxRate.IsEnabled = wpfComboBoxRate.Items.Count > 1;
		}

		private void OnRateChanged(WpfComboBoxSelectionChanged e)
		{
			// A negative index is ignored, which leaves Selection and the OK button as they were.
			if (e.Index >= 0)
			{
				Selection = (e.Item as WpfPortDialogItem).Port.ToString();
				wpfButtonOk.IsEnabled = true;
			}
		}
		
		private void OnClick(WpfButtonClick e)
		{
			// Setting DialogResult to true closes the modal window and makes ShowDialog return
			// true.
			DialogResult = true;
		}

		public static bool Select(string title, ZoomWindow anchor,
			string preselection, WpfPortDialogFilter filter, out string selection)
		{
			WpfPortDialog dialog = new WpfPortDialog(title, anchor, preselection, filter);
			// ShowDialog returns a nullable bool. Closing without setting DialogResult yields
			// false. Selection is copied either way, so after a cancel it may hold the last rate
			// picked, or null.
			bool success = dialog.ShowDialog().Value;
			selection = dialog.Selection;
			
			return success;
		}
	}

	internal class WpfPortDialogItem
	{
		public WpfPortDialogItem(Selvinex.IO.CommunicationPort port)
		{
			Port = port;
		}

		public Selvinex.IO.CommunicationPort Port { get; private set; }

		/// <summary>
		/// True for the one entry per port that should be preselected: 9600 baud for serial, 500
		/// kbit for CAN, and every Profibus or single-USB entry.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				if ((Port is SerialPort && (Port as SerialPort).Rate == SerialPortBaudRate.Baud9600) ||
					(Port is CanPort && (Port as CanPort).Rate == CanPortBaudRate.KBaud500) ||
					Port is ProfibusPort || Port is SingleUsbPort)
				{
					return true;
				}

				return false;
			}
		}

		public override string ToString()
		{
			if (Port is SerialPort)
			{
				return Localizer.GetString(LocalizerCaption.LabelBaudX, (int)(Port as SerialPort).Rate);
			}
			
			if (Port is CanPort)
			{
				// The enum's integer value is treated as bits per second. A value of 500000 would
				// show as 500.
				return Localizer.GetString(LocalizerCaption.LabelKBitX, (int)(Port as CanPort).Rate / 1000);
			}

			// Port types without a rate get one entry, labelled as the default.
			return Localizer.GetString(LocalizerCaption.WordDefault);
		}
	}

	internal class WpfPortDialogTask : TaskThread
	{
		private WpfPortDialogFilter filter;

		public WpfPortDialogTask(IListener listener, WpfPortDialogFilter filter)
			: base(listener)
		{
			this.filter = filter;
			Items = new List<WpfPortDialogItem>();
		}

		public List<WpfPortDialogItem> Items { get; private set; }

		/// <summary>
		/// Runs on the task thread. For each flag set, it asks that port type for its devices.
		/// Serial and CAN types add one item per device for each value of their rate enum, so two
		/// serial ports with R rate values add 2×R items. The other types add one item per device.
		/// </summary>
		protected override void ExecuteTask()
		{
			// A flag counts only when all of its bits are present in the filter.
			if ((filter & WpfPortDialogFilter.GenericSerial) == WpfPortDialogFilter.GenericSerial)
			{
				foreach (byte i in GenericSerial.Find())
				{
					foreach (SerialPortBaudRate br in Enum.GetValues(typeof(SerialPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new GenericSerial(i, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.SelvinexSerial) == WpfPortDialogFilter.SelvinexSerial)
			{
				foreach (byte i in Selvinex.IO.SelvinexSerial.Find())
				{
					foreach (SerialPortBaudRate br in Enum.GetValues(typeof(SerialPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new SelvinexSerial(i, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.EsdCan) == WpfPortDialogFilter.EsdCan)
			{
				foreach (byte i in EsdCan.Find())
				{
					foreach (CanPortBaudRate br in Enum.GetValues(typeof(CanPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new EsdCan(i, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.VectorCan) == WpfPortDialogFilter.VectorCan)
			{
				foreach (byte i in VectorCan.Find())
				{
					foreach (CanPortBaudRate br in Enum.GetValues(typeof(CanPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new VectorCan(i, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.PeakCan) == WpfPortDialogFilter.PeakCan)
			{
				foreach (Selvinex.Wrapping.PcanbasicCanDevice d in PeakCan.Find())
				{
					foreach (CanPortBaudRate br in Enum.GetValues(typeof(CanPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new PeakCan(d, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.IxxatCan) == WpfPortDialogFilter.IxxatCan)
			{
				foreach (long l in IxxatCan.Find())
				{
					foreach (CanPortBaudRate br in Enum.GetValues(typeof(CanPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new IxxatCan(l, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.SoftingCan) == WpfPortDialogFilter.SoftingCan)
			{
				foreach (string s in SoftingCan.Find())
				{
					foreach (CanPortBaudRate br in Enum.GetValues(typeof(CanPortBaudRate)))
					{
						Items.Add(new WpfPortDialogItem(new SoftingCan(s, br)));
					}
				}
			}

			if ((filter & WpfPortDialogFilter.HilscherProfibus) == WpfPortDialogFilter.HilscherProfibus)
			{
				foreach (byte i in HilscherProfibus.Find())
				{
					Items.Add(new WpfPortDialogItem(new HilscherProfibus(i)));
				}
			}

			if ((filter & WpfPortDialogFilter.SiemensProfibus) == WpfPortDialogFilter.SiemensProfibus)
			{
				foreach (byte i in SiemensProfibus.Find())
				{
					Items.Add(new WpfPortDialogItem(new SiemensProfibus(i)));
				}
			}

			if ((filter & WpfPortDialogFilter.HilscherProfinet) == WpfPortDialogFilter.HilscherProfinet)
			{
				foreach (byte i in HilscherProfinet.Find())
				{
					Items.Add(new WpfPortDialogItem(new HilscherProfinet(i)));
				}
			}

			if ((filter & WpfPortDialogFilter.SingleSelvinexUsbByName) == WpfPortDialogFilter.SingleSelvinexUsbByName)
			{
				foreach (string family in Selvinex.IO.SelvinexUsb.Find())
				{
					Items.Add(new WpfPortDialogItem(new SelvinexUsb(family)));
				}
			}

			if ((filter & WpfPortDialogFilter.SingleSelvinexUsbByIndex) == WpfPortDialogFilter.SingleSelvinexUsbByIndex)
			{
				// Find is called again on every pass. Its length gives the device indices 0
				// through n-1.
				for (byte i = 0; i < Selvinex.IO.SelvinexUsb.Find().Length; i++)
				{
					Items.Add(new WpfPortDialogItem(new SelvinexUsb(i)));
				}
			}

			// Adds a single item, and only if at least one device of that class is listed.
			if ((filter & WpfPortDialogFilter.MultiSelvinexUsb) == WpfPortDialogFilter.MultiSelvinexUsb &&
				Utils.ListDevices(SelvinexUsb.CLASS_GUID, false).Length > 0)
			{
				Items.Add(new WpfPortDialogItem(new MultiUsbPort(MultiUsbPortInterfaceChannel.SELVINEX)));
			}
		}
	}
}
