/*
 * Derives a tab control that adds one boolean dependency property. It redeclares many inherited
 * properties and events so the designer's property grid and code completion stop listing them.
 * Each redeclared member forwards straight to the base member, so stored values, handlers and
 * routing stay exactly those of TabControl; only what tools show changes. The members hide the
 * base members rather than override them, so code holding the control as a TabControl or UIElement
 * reaches the same base members directly. When a template is applied, each TabItem among the items
 * gets a TabIndex equal to its position, which sets the keyboard tab order of the pages.
 */
namespace Selvinex.WPF
{
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using System.ComponentModel;
    

    /// <summary>Ein Pagecontrol</summary>
    internal class PageControl : TabControl
    {
        /// <summary>Build-In Eigenschaft die anzeigt dass das Control im Designmode ist.</summary>
        public static readonly DependencyProperty IsInDesignModeProperty = DependencyProperty.Register("IsInDesignMode", typeof(bool), typeof(PageControl)); 

        /// <summary>Indicates whether the control is in design mode</summary>
        [Description("Indicates whether the control is in design mode")]
        public bool IsInDesignMode
        {
            // Reads the registered dependency property; the registration passes no metadata, so an
            // unset value reads as false.
            get
            {
                // GetValue returns object; the unboxing cast holds because the property was
                // registered as bool, and SetValue rejects values of any other type.
                return (bool)this.GetValue(IsInDesignModeProperty);
            }

            // The private setter only narrows this CLR wrapper; code that holds the public
            // IsInDesignModeProperty field can still call SetValue on it directly.
            private set
            {
                // Nothing in this class writes the value, so it keeps the default until someone
                // calls this setter or SetValue.
                this.SetValue(IsInDesignModeProperty, value);
            }
        }

        #region Containerbugfix

        /// <summary>
        /// Must be true for this control to act as a drop target; while it is false, DragEnter,
        /// DragOver, DragLeave and Drop below are not raised for drags over it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool AllowDrop
        {
            get { return base.AllowDrop; }
            // Writing through base keeps the dependency property as the single store, so a value
            // set here, in XAML or by a style reads back the same way.
            set { base.AllowDrop = value; }
        }

        /// <summary>
        /// Zero, the default, turns alternation off; with a count n, item containers get
        /// AlternationIndex values 0 to n-1 in turn, e.g. n = 2 gives 0, 1, 0, 1 across the tabs.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AlternationCount
        {
            get { return base.AlternationCount; }
            set { base.AlternationCount = value; }
        }

        /// <summary>
        /// Only drawn where the control template binds Background; null paints nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.Brush Background
        {
            get { return base.Background; }
            set { base.Background = value; }
        }

        /// <summary>
        /// Bindings in descendants that share this element's data context join this group, so they
        /// can be validated and committed together.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Data.BindingGroup BindingGroup
        {
            get { return base.BindingGroup; }
            set { base.BindingGroup = value; }
        }

        /// <summary>
        /// Like Background, only visible where the template binds it, and it pairs with
        /// BorderThickness.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.Brush BorderBrush
        {
            get { return base.BorderBrush; }
            set { base.BorderBrush = value; }
        }

        /// <summary>
        /// A Thickness holds four separate edges, e.g. new Thickness(1, 0, 1, 2) is left 1, top 0,
        /// right 1, bottom 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Thickness BorderThickness
        {
            get { return base.BorderThickness; }
            set { base.BorderThickness = value; }
        }

        /// <summary>
        /// Geometry in the control's own coordinates; anything outside it is not rendered, whatever
        /// ClipToBounds says.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Media.Geometry Clip
        {
            get { return base.Clip; }
            set { base.Clip = value; }
        }

        /// <summary>
        /// True cuts rendering at the layout bounds; false, the default, lets children draw past
        /// them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ClipToBounds
        {
            get { return base.ClipToBounds; }
            set { base.ClipToBounds = value; }
        }

        /// <summary>
        /// Opened by right click or the context-menu key; ContextMenuOpening and ContextMenuClosing
        /// below fire around it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ContextMenu ContextMenu
        {
            get { return base.ContextMenu; }
            set { base.ContextMenu = value; }
        }

        /// <summary>
        /// For a TabControl this shapes the selected page's content area, while ItemTemplate shapes
        /// the headers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DataTemplate ContentTemplate
        {
            get { return base.ContentTemplate; }
            set { base.ContentTemplate = value; }
        }

        /// <summary>
        /// Shown while the pointer is over this control unless a descendant sets its own cursor;
        /// ForceCursor reverses that precedence.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Input.Cursor Cursor
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        /// <summary>
        /// Inherited by the tabs and their content unless they set their own; DataContextChanged
        /// below reports every change of the effective value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public object DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        /// <summary>
        /// Property path read from each item to build its text; setting both this and ItemTemplate
        /// makes ItemsControl throw InvalidOperationException.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DisplayMemberPath
        {
            get { return base.DisplayMemberPath; }
            set { base.DisplayMemberPath = value; }
        }

        /// <summary>
        /// A pixel effect such as a blur or drop shadow, applied to this control and everything it
        /// renders.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.Effects.Effect Effect
        {
            get { return base.Effect; }
            set { base.Effect = value; }
        }

        /// <summary>
        /// Inherited; RightToLeft mirrors the layout, so tab headers start from the right edge.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public FlowDirection FlowDirection
        {
            get { return base.FlowDirection; }
            set { base.FlowDirection = value; }
        }

        /// <summary>
        /// False keeps the control itself from taking keyboard focus, while the TabItems keep their
        /// own Focusable setting.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool Focusable
        {
            get { return base.Focusable; }
            set { base.Focusable = value; }
        }

        /// <summary>
        /// Style of the adorner drawn when focus arrives by keyboard; null draws no focus
        /// rectangle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Style FocusVisualStyle
        {
            get { return base.FocusVisualStyle; }
            set { base.FocusVisualStyle = value; }
        }

        /// <summary>
        /// Inherited by header and content text unless a descendant sets its own family.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.FontFamily FontFamily
        {
            get { return base.FontFamily; }
            set { base.FontFamily = value; }
        }

        /// <summary>
        /// Measured in device-independent units of 1/96 inch, so 12 is 12 pixels at 96 DPI, or 9
        /// points.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double FontSize
        {
            get { return base.FontSize; }
            set { base.FontSize = value; }
        }

        /// <summary>
        /// Inherited like the other font properties, from condensed to expanded glyph widths.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.FontStretch FontStretch
        {
            get { return base.FontStretch; }
            set { base.FontStretch = value; }
        }

        /// <summary>
        /// Normal, Italic or Oblique, inherited by text in the headers and pages.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FontStyle FontStyle
        {
            get { return base.FontStyle; }
            set { base.FontStyle = value; }
        }

        /// <summary>
        /// A numeric weight such as Normal (400) or Bold (700).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.FontWeight FontWeight
        {
            get { return base.FontWeight; }
            set { base.FontWeight = value; }
        }

        /// <summary>
        /// When true, this control's Cursor wins over cursors set on its descendants while the
        /// pointer is over them.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ForceCursor
        {
            get { return base.ForceCursor; }
            set { base.ForceCursor = value; }
        }

        /// <summary>
        /// Inherited text brush for headers and content; a TabItem that sets its own keeps it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Media.Brush Foreground
        {
            get { return base.Foreground; }
            set { base.Foreground = value; }
        }

        /// <summary>
        /// Read-only like the base member: the same live collection comes back, so callers add
        /// entries to it and never replace it, and they only apply when items are grouped through a
        /// collection view.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.ObjectModel.ObservableCollection<GroupStyle> GroupStyle
        {
            get { return base.GroupStyle; }
        }

        /// <summary>
        /// Places content horizontally inside the control, and only where the template binds it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return base.HorizontalContentAlignment; }
            set { base.HorizontalContentAlignment = value; }
        }

        /// <summary>
        /// False disables the control, and through the effective value it also disables every tab
        /// and page inside it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool IsEnabled
        {
            get { return base.IsEnabled; }
            set { base.IsEnabled = value; }
        }

        /// <summary>
        /// False removes the control and its whole subtree from mouse hit testing, so no tab can be
        /// clicked.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsHitTestVisible
        {
            get { return base.IsHitTestVisible; }
            set { base.IsHitTestVisible = value; }
        }

        /// <summary>
        /// Must be true for the Manipulation events below to be raised on this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsManipulationEnabled
        {
            get { return base.IsManipulationEnabled; }
            set { base.IsManipulationEnabled = value; }
        }

        /// <summary>
        /// Three states: true keeps SelectedItem and the collection view's current item in step,
        /// false never does, and null syncs only when the items come through a CollectionView.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Nullable<bool> IsSynchronizedWithCurrentItem
        {
            get { return base.IsSynchronizedWithCurrentItem; }
            set { base.IsSynchronizedWithCurrentItem = value; }
        }

        /// <summary>
        /// False skips the control itself during Tab navigation; the TabItems keep their own stops
        /// and the TabIndex values set in OnApplyTemplate.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTabStop
        {
            get { return base.IsTabStop; }
            set { base.IsTabStop = value; }
        }

        /// <summary>
        /// Only matters while IsTextSearchEnabled is true; then typing 'a' does not match a tab
        /// whose text starts with 'A'.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool IsTextSearchCaseSensitive
        {
            get { return base.IsTextSearchCaseSensitive; }
            set { base.IsTextSearchCaseSensitive = value; }
        }

        /// <summary>
        /// Turns on ItemsControl text search, which matches typed characters against the start of
        /// each item's text.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsTextSearchEnabled
        {
            get { return base.IsTextSearchEnabled; }
            set { base.IsTextSearchEnabled = value; }
        }

        /// <summary>
        /// Each item container gets its own copy of this group as its BindingGroup, so every tab
        /// validates and commits separately.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Data.BindingGroup ItemBindingGroup
        {
            get { return base.ItemBindingGroup; }
            set { base.ItemBindingGroup = value; }
        }

        /// <summary>
        /// Applied to each tab container, including items that already are TabItem objects and have
        /// no local Style.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Style ItemContainerStyle
        {
            get { return base.ItemContainerStyle; }
            set { base.ItemContainerStyle = value; }
        }

        /// <summary>
        /// Only used where the template hosts items through an ItemsPresenter; a template with its
        /// own IsItemsHost panel ignores it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public ItemsPanelTemplate ItemsPanel
        {
            get { return base.ItemsPanel; }
            set { base.ItemsPanel = value; }
        }

        /// <summary>
        /// While non-null, Items is read-only and adding to it throws, and its entries are data
        /// objects, so the TabItem test in OnApplyTemplate skips them unless the source itself
        /// holds TabItems.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Collections.IEnumerable ItemsSource
        {
            get { return base.ItemsSource; }
            set { base.ItemsSource = value; }
        }

        /// <summary>
        /// Format string applied when items are shown as plain text.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string ItemStringFormat
        {
            get { return base.ItemStringFormat; }
            set { base.ItemStringFormat = value; }
        }

        /// <summary>
        /// Data template for each item; in a TabControl it shapes the tab headers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public DataTemplate ItemTemplate
        {
            get { return base.ItemTemplate; }
            set { base.ItemTemplate = value; }
        }

        /// <summary>
        /// Applied before measure and arrange, so a 90-degree rotation swaps the space the control
        /// asks for, e.g. 200 by 50 becomes 50 by 200.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.Transform LayoutTransform
        {
            get { return base.LayoutTransform; }
            set { base.LayoutTransform = value; }
        }

        /// <summary>
        /// Defaults to positive infinity; layout never gives the control more height than this,
        /// even if the parent offers it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double MaxHeight
        {
            get { return base.MaxHeight; }
            set { base.MaxHeight = value; }
        }

        /// <summary>
        /// Horizontal counterpart of MaxHeight; if MinWidth is larger, MinWidth wins.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double MaxWidth
        {
            get { return base.MaxWidth; }
            set { base.MaxWidth = value; }
        }

        /// <summary>
        /// Defaults to 0; negative, NaN or infinite values are rejected with an exception when set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public double MinHeight
        {
            get { return base.MinHeight; }
            set { base.MinHeight = value; }
        }

        /// <summary>
        /// When MinWidth exceeds MaxWidth, layout uses MinWidth, e.g. Min 300 with Max 200 gives
        /// width 300.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public double MinWidth
        {
            get { return base.MinWidth; }
            set { base.MinWidth = value; }
        }

        /// <summary>
        /// 1.0 is opaque and 0.0 invisible; opacity multiplies down the tree, so 0.5 here and 0.5
        /// on a tab draws that tab at 0.25.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double Opacity
        {
            get { return base.Opacity; }
            set { base.Opacity = value; }
        }

        /// <summary>
        /// Only the brush's alpha channel is used; where the brush is transparent, the control is
        /// hidden.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Media.Brush OpacityMask
        {
            get { return base.OpacityMask; }
            set { base.OpacityMask = value; }
        }

        /// <summary>
        /// True stops the theme's default style from applying, so the control has no template
        /// unless a Style or Template supplies one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool OverridesDefaultStyle
        {
            get { return base.OverridesDefaultStyle; }
            set { base.OverridesDefaultStyle = value; }
        }

        /// <summary>
        /// Space between border and content, honoured where the template binds it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Thickness Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Applied after layout, so unlike LayoutTransform it moves pixels without changing the
        /// space its neighbours get.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public System.Windows.Media.Transform RenderTransform
        {
            get { return base.RenderTransform; }
            set { base.RenderTransform = value; }
        }

        /// <summary>
        /// Relative to the control's own size: (0,0) is top-left and (0.5,0.5) the centre, so a
        /// rotation about (0.5,0.5) spins in place.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Point RenderTransformOrigin
        {
            get { return base.RenderTransformOrigin; }
            set { base.RenderTransformOrigin = value; }
        }

        /// <summary>
        /// Position in Items of the selected tab, or -1 when none is selected, e.g. while Items is
        /// empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { base.SelectedIndex = value; }
        }

        /// <summary>
        /// The item object itself: a TabItem for direct children, the data object when ItemsSource
        /// is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public object SelectedItem
        {
            get { return base.SelectedItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>
        /// Read from SelectedItem through SelectedValuePath; with no path it is SelectedItem
        /// itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public object SelectedValue
        {
            get { return base.SelectedValue; }
            set { base.SelectedValue = value; }
        }

        /// <summary>
        /// A path such as 'Id'; setting SelectedValue then selects the first item whose Id equals
        /// it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string SelectedValuePath
        {
            get { return base.SelectedValuePath; }
            set { base.SelectedValuePath = value; }
        }

        /// <summary>
        /// True aligns drawing to device pixels at render time, which keeps one-pixel edges from
        /// blurring.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SnapsToDevicePixels
        {
            get { return base.SnapsToDevicePixels; }
            set { base.SnapsToDevicePixels = value; }
        }

        /// <summary>
        /// An explicit style replaces the implicit style keyed by type, though the theme default
        /// still applies unless OverridesDefaultStyle is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Style Style
        {
            get { return base.Style; }
            set { base.Style = value; }
        }

        /// <summary>
        /// Top by default; Left and Right stack the headers vertically in the standard templates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Dock TabStripPlacement
        {
            get { return base.TabStripPlacement; }
            set { base.TabStripPlacement = value; }
        }

        /// <summary>
        /// A free object slot that WPF itself never reads.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        /// <summary>
        /// Replacing the template leads to OnApplyTemplate below once the new one is applied, which
        /// assigns the tabs' TabIndex values again.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ControlTemplate Template
        {
            get { return base.Template; }
            set { base.Template = value; }
        }

        /// <summary>
        /// Null means no tooltip, and ToolTipOpening below is then not raised.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public object ToolTip
        {
            get { return base.ToolTip; }
            set { base.ToolTip = value; }
        }

        /// <summary>
        /// Identifier that localization tooling uses to find this element in markup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public string Uid
        {
            get { return base.Uid; }
            set { base.Uid = value; }
        }

        /// <summary>
        /// Rounds sizes and positions to whole device pixels during layout, unlike
        /// SnapsToDevicePixels, which acts at render time; inherited by children.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseLayoutRounding
        {
            get { return base.UseLayoutRounding; }
            set { base.UseLayoutRounding = value; }
        }

        /// <summary>
        /// Hidden keeps the control's layout space and Collapsed gives it up; both stop rendering
        /// and input.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Visibility Visibility
        {
            get { return base.Visibility; }
            set { base.Visibility = value; }
        }

        /// <summary>
        /// Vertical counterpart of HorizontalContentAlignment, again only honoured where the
        /// template binds it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VerticalAlignment VerticalContentAlignment
        {
            get { return base.VerticalContentAlignment; }
            set { base.VerticalContentAlignment = value; }
        }

        /// <summary>
        /// Routed event raised once the context menu has closed.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event ContextMenuEventHandler ContextMenuClosing
        {
            // Handlers go straight onto the base event, so a handler added here can be removed
            // through a TabControl reference and the other way round.
            add { base.ContextMenuClosing += value; }
            remove { base.ContextMenuClosing -= value; }
        }

        /// <summary>
        /// Marking it handled keeps the menu from opening, and a handler may also swap ContextMenu
        /// first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event ContextMenuEventHandler ContextMenuOpening
        {
            add { base.ContextMenuOpening += value; }
            remove { base.ContextMenuOpening -= value; }
        }

        /// <summary>
        /// A plain CLR event, not a routed one: it fires on this element only, with the old and new
        /// values in its arguments.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler DataContextChanged
        {
            add { base.DataContextChanged += value; }
            remove { base.DataContextChanged -= value; }
        }

        /// <summary>
        /// Drop-target events bubble from the element under the pointer and only fire while
        /// AllowDrop is true.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        /// <summary>
        /// Fires when a drag passes out of the control's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        /// <summary>
        /// Raised over and over while a drag moves across the control; handlers set Effects to tell
        /// the source which drop is allowed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        /// <summary>
        /// The dropped data is read from the arguments' Data object, and the Effects set here go
        /// back to the drag source.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler Drop
        {
            add { base.Drop += value; }
            remove { base.Drop -= value; }
        }

        /// <summary>
        /// Reports changes of the Focusable property, not focus moving.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler FocusableChanged
        {
            add { base.FocusableChanged += value; }
            remove { base.FocusableChanged -= value; }
        }

        /// <summary>
        /// Raised on the drag source, so it fires only while a drag that started from this control
        /// runs; handlers can show custom cursors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }

        /// <summary>
        /// Logical focus within a focus scope; it bubbles, so it also fires when a tab or a control
        /// on a page gains focus.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event RoutedEventHandler GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }

        /// <summary>
        /// Keyboard focus, which can differ from logical focus while another focus scope such as a
        /// menu holds the keyboard.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.KeyboardFocusChangedEventHandler GotKeyboardFocus
        {
            add { base.GotKeyboardFocus += value; }
            remove { base.GotKeyboardFocus -= value; }
        }

        /// <summary>
        /// Raised once Mouse.Capture succeeds for this control; mouse input then comes here
        /// wherever the pointer is until capture is released.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseEventHandler GotMouseCapture
        {
            add { base.GotMouseCapture += value; }
            remove { base.GotMouseCapture -= value; }
        }

        /// <summary>
        /// Stylus counterpart of GotMouseCapture.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler GotStylusCapture
        {
            add { base.GotStylusCapture += value; }
            remove { base.GotStylusCapture -= value; }
        }

        /// <summary>
        /// Touch counterpart of GotMouseCapture, raised per touch device.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> GotTouchCapture
        {
            add { base.GotTouchCapture += value; }
            remove { base.GotTouchCapture -= value; }
        }

        /// <summary>
        /// CLR event raised when initialization ends, e.g. after XAML has set all properties,
        /// before the control sits in a rendered tree.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Initialized
        {
            add { base.Initialized += value; }
            remove { base.Initialized -= value; }
        }

        /// <summary>
        /// Fires for changes of the effective value, so disabling a parent raises it here too.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsEnabledChanged
        {
            add { base.IsEnabledChanged += value; }
            remove { base.IsEnabledChanged -= value; }
        }

        /// <summary>
        /// Reports changes of IsHitTestVisible, including inherited ones.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsHitTestVisibleChanged
        {
            add { base.IsHitTestVisibleChanged += value; }
            remove { base.IsHitTestVisibleChanged -= value; }
        }

        /// <summary>
        /// Tracks only this control itself having keyboard focus, not its children.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusedChanged
        {
            add { base.IsKeyboardFocusedChanged += value; }
            remove { base.IsKeyboardFocusedChanged -= value; }
        }

        /// <summary>
        /// Tracks focus on this control or any descendant, e.g. a text box on one of the pages.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged
        {
            add { base.IsKeyboardFocusWithinChanged += value; }
            remove { base.IsKeyboardFocusWithinChanged -= value; }
        }

        /// <summary>
        /// Fires when this control itself gains or loses mouse capture.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsMouseCapturedChanged
        {
            add { base.IsMouseCapturedChanged += value; }
            remove { base.IsMouseCapturedChanged -= value; }
        }

        /// <summary>
        /// Also fires when a descendant holds the capture.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsMouseCaptureWithinChanged
        {
            add { base.IsMouseCaptureWithinChanged += value; }
            remove { base.IsMouseCaptureWithinChanged -= value; }
        }

        /// <summary>
        /// Directly over means the topmost hit element is this control, so moving onto a tab header
        /// clears it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsMouseDirectlyOverChanged
        {
            add { base.IsMouseDirectlyOverChanged += value; }
            remove { base.IsMouseDirectlyOverChanged -= value; }
        }

        /// <summary>
        /// Stylus counterpart of IsMouseCapturedChanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusCapturedChanged
        {
            add { base.IsStylusCapturedChanged += value; }
            remove { base.IsStylusCapturedChanged -= value; }
        }

        /// <summary>
        /// Stylus counterpart of IsMouseCaptureWithinChanged.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsStylusCaptureWithinChanged
        {
            add { base.IsStylusCaptureWithinChanged += value; }
            remove { base.IsStylusCaptureWithinChanged -= value; }
        }

        /// <summary>
        /// Stylus counterpart of IsMouseDirectlyOverChanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusDirectlyOverChanged
        {
            add { base.IsStylusDirectlyOverChanged += value; }
            remove { base.IsStylusDirectlyOverChanged -= value; }
        }

        /// <summary>
        /// IsVisible is false whenever an ancestor is hidden or the control is not shown in a
        /// window, so this can fire without Visibility changing here.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DependencyPropertyChangedEventHandler IsVisibleChanged
        {
            add { base.IsVisibleChanged += value; }
            remove { base.IsVisibleChanged -= value; }
        }

        /// <summary>
        /// Bubbles from the focused element; keys a text box or tab already handled may never
        /// arrive, which is when PreviewKeyDown helps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.KeyEventHandler KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewKeyUp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.KeyEventHandler KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }

        /// <summary>
        /// Raised after any layout pass on the dispatcher, not just this control's, and its sender
        /// is null, so handlers cannot use sender.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler LayoutUpdated
        {
            add { base.LayoutUpdated += value; }
            remove { base.LayoutUpdated -= value; }
        }

        /// <summary>
        /// Fires when the control is in a tree, laid out and ready to render; it can fire again
        /// after the control is removed and added back.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event RoutedEventHandler Loaded
        {
            add { base.Loaded += value; }
            remove { base.Loaded -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of GotFocus for losing logical focus.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event RoutedEventHandler LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }

        /// <summary>
        /// Fires when keyboard focus leaves this control or a descendant.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.KeyboardFocusChangedEventHandler LostKeyboardFocus
        {
            add { base.LostKeyboardFocus += value; }
            remove { base.LostKeyboardFocus -= value; }
        }

        /// <summary>
        /// Fires when capture is released or taken by another element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseEventHandler LostMouseCapture
        {
            add { base.LostMouseCapture += value; }
            remove { base.LostMouseCapture -= value; }
        }

        /// <summary>
        /// Stylus counterpart of LostMouseCapture.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusEventHandler LostStylusCapture
        {
            add { base.LostStylusCapture += value; }
            remove { base.LostStylusCapture -= value; }
        }

        /// <summary>
        /// Touch counterpart of LostMouseCapture, per touch device.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> LostTouchCapture
        {
            add { base.LostTouchCapture += value; }
            remove { base.LostTouchCapture -= value; }
        }

        /// <summary>
        /// Raised when a manipulation drives content past a boundary, so handlers can show
        /// feedback.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.ManipulationBoundaryFeedbackEventArgs> ManipulationBoundaryFeedback
        {
            add { base.ManipulationBoundaryFeedback += value; }
            remove { base.ManipulationBoundaryFeedback -= value; }
        }

        /// <summary>
        /// Last event of a manipulation, after any inertia has run out.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.ManipulationCompletedEventArgs> ManipulationCompleted
        {
            add { base.ManipulationCompleted += value; }
            remove { base.ManipulationCompleted -= value; }
        }

        /// <summary>
        /// Raised repeatedly with incremental translation, scale and rotation.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.ManipulationDeltaEventArgs> ManipulationDelta
        {
            add { base.ManipulationDelta += value; }
            remove { base.ManipulationDelta -= value; }
        }

        /// <summary>
        /// Raised when the contacts lift while still moving; handlers set deceleration values here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting
        {
            add { base.ManipulationInertiaStarting += value; }
            remove { base.ManipulationInertiaStarting -= value; }
        }

        /// <summary>
        /// Raised once the manipulation processor has recognised the start of input.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.ManipulationStartedEventArgs> ManipulationStarted
        {
            add { base.ManipulationStarted += value; }
            remove { base.ManipulationStarted -= value; }
        }

        /// <summary>
        /// First of the sequence Starting, Started, Delta, InertiaStarting, Delta, Completed;
        /// handlers can set the container and allowed modes here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.ManipulationStartingEventArgs> ManipulationStarting
        {
            add { base.ManipulationStarting += value; }
            remove { base.ManipulationStarting -= value; }
        }

        /// <summary>
        /// Raised by Control on the second click within the double-click time; the first click
        /// still raises the button-down events as usual.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }

        /// <summary>
        /// Bubbling event for any mouse button; the ChangedButton argument tells which.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }

        /// <summary>
        /// Direct event that does not bubble: it fires for this control when the pointer enters its
        /// bounds, and moving onto a child does not raise MouseLeave.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseEventHandler MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }

        /// <summary>
        /// Fires when the pointer leaves the control's bounds entirely.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseEventHandler MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }

        /// <summary>
        /// Direct event raised for the left button only, separately from MouseDown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseLeftButtonDown
        {
            add { base.MouseLeftButtonDown += value; }
            remove { base.MouseLeftButtonDown -= value; }
        }

        /// <summary>
        /// Left-button release, also direct.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseLeftButtonUp
        {
            add { base.MouseLeftButtonUp += value; }
            remove { base.MouseLeftButtonUp -= value; }
        }

        /// <summary>
        /// Raised for each pointer move over the control, or anywhere while it holds mouse capture.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseEventHandler MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }
        
        /// <summary>
        /// Right-button press; the context menu opens on the matching button-up, not here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseRightButtonDown
        {
            add { base.MouseRightButtonDown += value; }
            remove { base.MouseRightButtonDown -= value; }
        }

        /// <summary>
        /// Right-button release, also a direct event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseRightButtonUp
        {
            add { base.MouseRightButtonUp += value; }
            remove { base.MouseRightButtonUp -= value; }
        }

        /// <summary>
        /// Bubbling release event for any mouse button.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }

        /// <summary>
        /// Delta counts 120 per notch, e.g. one notch away from the user gives +120 and one towards
        /// gives -120.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseWheelEventHandler MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart raised before DragEnter; marking it handled keeps the bubbling
        /// event from being raised.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event DragEventHandler PreviewDragEnter
        {
            add { base.PreviewDragEnter += value; }
            remove { base.PreviewDragEnter -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of DragLeave.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler PreviewDragLeave
        {
            add { base.PreviewDragLeave += value; }
            remove { base.PreviewDragLeave -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of DragOver, raised on every move.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler PreviewDragOver
        {
            add { base.PreviewDragOver += value; }
            remove { base.PreviewDragOver -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of Drop, raised before it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event DragEventHandler PreviewDrop
        {
            add { base.PreviewDrop += value; }
            remove { base.PreviewDrop -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of GiveFeedback, again raised on the drag source only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event GiveFeedbackEventHandler PreviewGiveFeedback
        {
            add { base.PreviewGiveFeedback += value; }
            remove { base.PreviewGiveFeedback -= value; }
        }

        /// <summary>
        /// Marking it handled cancels the focus change before it happens.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.KeyboardFocusChangedEventHandler PreviewGotKeyboardFocus
        {
            add { base.PreviewGotKeyboardFocus += value; }
            remove { base.PreviewGotKeyboardFocus -= value; }
        }

        /// <summary>
        /// Tunnels from the window down to the focused element, so the control sees keys such as
        /// Ctrl+Tab before the tabs or a text box do.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.KeyEventHandler PreviewKeyDown
        {
            add { base.PreviewKeyDown += value; }
            remove { base.PreviewKeyDown -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of KeyUp.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.KeyEventHandler PreviewKeyUp
        {
            add { base.PreviewKeyUp += value; }
            remove { base.PreviewKeyUp -= value; }
        }

        /// <summary>
        /// Marking it handled keeps focus where it is.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.KeyboardFocusChangedEventHandler PreviewLostKeyboardFocus
        {
            add { base.PreviewLostKeyboardFocus += value; }
            remove { base.PreviewLostKeyboardFocus -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseDoubleClick.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseDoubleClick
        {
            add { base.PreviewMouseDoubleClick += value; }
            remove { base.PreviewMouseDoubleClick -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseDown, raised before any descendant sees the press.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseDown
        {
            add { base.PreviewMouseDown += value; }
            remove { base.PreviewMouseDown -= value; }
        }
        
        /// <summary>
        /// Reaches this control before any tab header sees the click.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseLeftButtonDown
        {
            add { base.PreviewMouseLeftButtonDown += value; }
            remove { base.PreviewMouseLeftButtonDown -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseLeftButtonUp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseLeftButtonUp
        {
            add { base.PreviewMouseLeftButtonUp += value; }
            remove { base.PreviewMouseLeftButtonUp -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseMove.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseEventHandler PreviewMouseMove
        {
            add { base.PreviewMouseMove += value; }
            remove { base.PreviewMouseMove -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseRightButtonDown.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseRightButtonDown
        {
            add { base.PreviewMouseRightButtonDown += value; }
            remove { base.PreviewMouseRightButtonDown -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseRightButtonUp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseRightButtonUp
        {
            add { base.PreviewMouseRightButtonUp += value; }
            remove { base.PreviewMouseRightButtonUp -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of MouseUp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.MouseButtonEventHandler PreviewMouseUp
        {
            add { base.PreviewMouseUp += value; }
            remove { base.PreviewMouseUp -= value; }
        }

        /// <summary>
        /// Lets the control see wheel input before a scrollable page takes it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.MouseWheelEventHandler PreviewMouseWheel
        {
            add { base.PreviewMouseWheel += value; }
            remove { base.PreviewMouseWheel -= value; }
        }

        /// <summary>
        /// Tunnelling counterpart of QueryContinueDrag on the drag source.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event QueryContinueDragEventHandler PreviewQueryContinueDrag
        {
            add { base.PreviewQueryContinueDrag += value; }
            remove { base.PreviewQueryContinueDrag -= value; }
        }

        /// <summary>
        /// Stylus-button events report the barrel button of a pen, not its tip.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusButtonEventHandler PreviewStylusButtonDown
        {
            add { base.PreviewStylusButtonDown += value; }
            remove { base.PreviewStylusButtonDown -= value; }
        }

        /// <summary>
        /// Release counterpart of PreviewStylusButtonDown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusButtonEventHandler PreviewStylusButtonUp
        {
            add { base.PreviewStylusButtonUp += value; }
            remove { base.PreviewStylusButtonUp -= value; }
        }

        /// <summary>
        /// Raised when the pen tip touches the surface over the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusDownEventHandler PreviewStylusDown
        {
            add { base.PreviewStylusDown += value; }
            remove { base.PreviewStylusDown -= value; }
        }

        /// <summary>
        /// Pen moving above the surface without touching it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler PreviewStylusInAirMove
        {
            add { base.PreviewStylusInAirMove += value; }
            remove { base.PreviewStylusInAirMove -= value; }
        }

        /// <summary>
        /// Pen coming into detection range over the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler PreviewStylusInRange
        {
            add { base.PreviewStylusInRange += value; }
            remove { base.PreviewStylusInRange -= value; }
        }

        /// <summary>
        /// Pen moving while in contact.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusEventHandler PreviewStylusMove
        {
            add { base.PreviewStylusMove += value; }
            remove { base.PreviewStylusMove -= value; }
        }

        /// <summary>
        /// Pen leaving detection range.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler PreviewStylusOutOfRange
        {
            add { base.PreviewStylusOutOfRange += value; }
            remove { base.PreviewStylusOutOfRange -= value; }
        }

        /// <summary>
        /// Gestures such as tap or flick, recognised by the system.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusSystemGestureEventHandler PreviewStylusSystemGesture
        {
            add { base.PreviewStylusSystemGesture += value; }
            remove { base.PreviewStylusSystemGesture -= value; }
        }

        /// <summary>
        /// Pen tip lifted from the surface.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler PreviewStylusUp
        {
            add { base.PreviewStylusUp += value; }
            remove { base.PreviewStylusUp -= value; }
        }

        /// <summary>
        /// Carries composed text, not keys; it is more dependable than TextInput, which text boxes
        /// usually mark handled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.TextCompositionEventHandler PreviewTextInput
        {
            add { base.PreviewTextInput += value; }
            remove { base.PreviewTextInput -= value; }
        }

        /// <summary>
        /// Each touch device raises its own sequence; the TouchDevice in the arguments tells the
        /// fingers apart.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchDown
        {
            add { base.PreviewTouchDown += value; }
            remove { base.PreviewTouchDown -= value; }
        }

        /// <summary>
        /// Tunnelling touch move, raised per finger.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchMove
        {
            add { base.PreviewTouchMove += value; }
            remove { base.PreviewTouchMove -= value; }
        }

        /// <summary>
        /// Tunnelling touch release, raised per finger.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchUp
        {
            add { base.PreviewTouchUp += value; }
            remove { base.PreviewTouchUp -= value; }
        }

        /// <summary>
        /// Raised on the drag source when key or button state changes; handlers set Action to
        /// continue, drop or cancel the drag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }

        /// <summary>
        /// Handlers set Cursor and mark it handled to choose the cursor on the fly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.QueryCursorEventHandler QueryCursor
        {
            add { base.QueryCursor += value; }
            remove { base.QueryCursor -= value; }
        }

        /// <summary>
        /// Bubbles up when a descendant calls BringIntoView; a ScrollViewer ancestor usually
        /// answers it.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.RequestBringIntoViewEventHandler RequestBringIntoView
        {
            add { base.RequestBringIntoView += value; }
            remove { base.RequestBringIntoView -= value; }
        }

        /// <summary>
        /// Raised after ActualWidth or ActualHeight change; the arguments give the previous and new
        /// size and which dimension changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event SizeChangedEventHandler SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        /// <summary>
        /// Only raised for bindings with NotifyOnSourceUpdated set, after a value has been written
        /// back to the source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Data.DataTransferEventArgs> SourceUpdated
        {
            add { base.SourceUpdated += value; }
            remove { base.SourceUpdated -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusButtonDown.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusButtonEventHandler StylusButtonDown
        {
            add { base.StylusButtonDown += value; }
            remove { base.StylusButtonDown -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusButtonUp.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusButtonEventHandler StylusButtonUp
        {
            add { base.StylusButtonUp += value; }
            remove { base.StylusButtonUp -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusDown.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusDownEventHandler StylusDown
        {
            add { base.StylusDown += value; }
            remove { base.StylusDown -= value; }
        }

        /// <summary>
        /// Pen entering the control's bounds, a direct event like MouseEnter.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusEnter
        {
            add { base.StylusEnter += value; }
            remove { base.StylusEnter -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusInAirMove.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusInAirMove
        {
            add { base.StylusInAirMove += value; }
            remove { base.StylusInAirMove -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusInRange.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusInRange
        {
            add { base.StylusInRange += value; }
            remove { base.StylusInRange -= value; }
        }

        /// <summary>
        /// Pen leaving the control's bounds.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusLeave
        {
            add { base.StylusLeave += value; }
            remove { base.StylusLeave -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusMove.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusMove
        {
            add { base.StylusMove += value; }
            remove { base.StylusMove -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusOutOfRange.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusEventHandler StylusOutOfRange
        {
            add { base.StylusOutOfRange += value; }
            remove { base.StylusOutOfRange -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusSystemGesture.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.StylusSystemGestureEventHandler StylusSystemGesture
        {
            add { base.StylusSystemGesture += value; }
            remove { base.StylusSystemGesture -= value; }
        }

        /// <summary>
        /// Bubbling counterpart of PreviewStylusUp.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event System.Windows.Input.StylusEventHandler StylusUp
        {
            add { base.StylusUp += value; }
            remove { base.StylusUp -= value; }
        }

        /// <summary>
        /// Only raised for bindings with NotifyOnTargetUpdated set, after the target property has
        /// taken a new value.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Data.DataTransferEventArgs> TargetUpdated
        {
            add { base.TargetUpdated += value; }
            remove { base.TargetUpdated -= value; }
        }

        /// <summary>
        /// Often marked handled by text boxes on the pages before it bubbles here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event System.Windows.Input.TextCompositionEventHandler TextInput
        {
            add { base.TextInput += value; }
            remove { base.TextInput -= value; }
        }

        /// <summary>
        /// Raised as the tooltip closes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event ToolTipEventHandler ToolTipClosing
        {
            add { base.ToolTipClosing += value; }
            remove { base.ToolTipClosing -= value; }
        }

        /// <summary>
        /// Marking it handled cancels showing the tooltip; a handler can also set ToolTip just in
        /// time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event ToolTipEventHandler ToolTipOpening
        {
            add { base.ToolTipOpening += value; }
            remove { base.ToolTipOpening -= value; }
        }

        /// <summary>
        /// Bubbling touch press, raised per finger.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> TouchDown
        {
            add { base.TouchDown += value; }
            remove { base.TouchDown -= value; }
        }

        /// <summary>
        /// A finger entering the control's bounds.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> TouchEnter
        {
            add { base.TouchEnter += value; }
            remove { base.TouchEnter -= value; }
        }

        /// <summary>
        /// A finger leaving the control's bounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> TouchLeave
        {
            add { base.TouchLeave += value; }
            remove { base.TouchLeave -= value; }
        }

        /// <summary>
        /// Bubbling touch move, raised per finger.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> TouchMove
        {
            add { base.TouchMove += value; }
            remove { base.TouchMove -= value; }
        }

        /// <summary>
        /// Bubbling touch release, raised per finger.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler<System.Windows.Input.TouchEventArgs> TouchUp
        {
            add { base.TouchUp += value; }
            remove { base.TouchUp -= value; }
        }

        /// <summary>
        /// Fires when the control leaves the tree; it can be followed by Loaded again if the
        /// control is added back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event RoutedEventHandler Unloaded
        {
            add { base.Unloaded += value; }
            remove { base.Unloaded -= value; }
        }

        #endregion

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            // The base runs first so the TabControl finishes its own template setup; the loop
            // below reads only Items, not template parts.
            base.OnApplyTemplate();

            // Runs each time a template is applied, so items added or reordered later keep their
            // old TabIndex until the next application.
            for (int i = 0; i < this.Items.Count; i++)
            {
                // Items that are not TabItem objects, such as data objects from ItemsSource or
                // plain strings, give null here and are skipped.
                TabItem tabItem = this.Items[i] as TabItem;
                if (tabItem != null)
                {
                    // The index counts every entry in Items, so gaps can appear, e.g. [TabItem A,
                    // "text", TabItem B] gives A TabIndex 0 and B TabIndex 2.
                    tabItem.TabIndex = i;
                }
            }
        }
    }
}
