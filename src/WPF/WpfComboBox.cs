using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Selvinex.WPF
{
	/// <summary>
	/// Drop-down list raising SelectionChanged as a WpfComboBoxSelectionChanged; while the list is
	/// empty it shows HintEmpty.
	/// </summary>
	internal class WpfComboBox : ContentControl
	{
		private ComboBox core = new ComboBox();
		private TextBlock hint = new TextBlock();
		private Action<WpfComboBoxSelectionChanged> selectionChanged = delegate {};

		public WpfComboBox()
		{
			hint.IsHitTestVisible = false;
			hint.VerticalAlignment = VerticalAlignment.Center;
			hint.Margin = new Thickness(4, 0, 4, 0);

			Grid grid = new Grid();
			grid.Children.Add(core);
			grid.Children.Add(hint);
			Content = grid;

			core.SelectionChanged += OnCoreSelectionChanged;
			((INotifyCollectionChanged)core.Items).CollectionChanged += OnItemsChanged;
		}

		/// <summary>
		/// Text shown while the list is empty.
		/// </summary>
		public string HintEmpty
		{
			set { hint.Text = value; }
		}

		public ItemCollection Items
		{
			get { return core.Items; }
		}

		public object SelectedItem
		{
			set { core.SelectedItem = value; }
		}

		public void SelectFirst()
		{
			core.SelectedIndex = 0;
		}

		public void SelectLast()
		{
			core.SelectedIndex = core.Items.Count - 1;
		}

		/// <summary>
		/// Index is -1 when the selection is lost, e.g. when the list is cleared.
		/// </summary>
		public event Action<WpfComboBoxSelectionChanged> SelectionChanged { add { selectionChanged += value; } remove { selectionChanged -= value; } }

		private void OnCoreSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			selectionChanged(new WpfComboBoxSelectionChanged(this, core.SelectedIndex, core.SelectedItem));
		}

		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			hint.Visibility = core.Items.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
		}
	}
}
