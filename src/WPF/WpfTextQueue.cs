/*
 * A WPF control that shows a rolling log of text entries inside a templated RichTextBox, keeping
 * at most QueueSize entries and dropping the oldest first. Callers pass text, with or without
 * formatting, to the Append overloads. Each call becomes a Run in a pending Queue, and
 * ProcessBuffer moves pending Runs into one Paragraph, each followed by a LineBreak, trimming old
 * inlines before each insertion. LockOutput and UnlockOutput let a caller collect entries without
 * touching the document and then flush them in one edit. The template must hold exactly one
 * RichTextBox and must be applied before any Append or Clear, since both use the paragraph it
 * creates. A long list of inherited Control properties and events is re-declared with new, hidden
 * from editors, and forwarded straight to the base members.
 */
using System;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selvinex.WPF
{
	/// <summary>
	/// Derives from Control so that its look comes from a style and template. The class itself owns
	/// only the text model, which is the paragraph and the pending queue, and the rules for
	/// trimming it.
	/// </summary>
	class WpfTextQueue : Control
	{
		/// <summary>
		/// Loads the style for this type and applies its template at once. When the loaded style
		/// supplies a template, the RichTextBox and the paragraph therefore exist before the
		/// constructor returns, and a new instance can take Append calls straight away.
		/// </summary>
		public WpfTextQueue()
		{
			// This assignment goes through the hidden Style property below, which forwards to
			// base.Style. The style is expected to set the Template that OnApplyTemplate searches
			// for a RichTextBox.
			Style = Helpers.LoadStyle(typeof(WpfTextQueue));
			// ApplyTemplate builds the visual tree and calls OnApplyTemplate. Without this call,
			// the paragraph field would stay null until WPF applied the template during layout,
			// and every Append overload dereferences it.
			this.ApplyTemplate();
		}

		/// <summary>
		/// Holds the single RichTextBox found in the template. OnApplyTemplate sets it, and
		/// ProcessBuffer uses it to batch edits, scroll and move the caret.
		/// </summary>
		RichTextBox core = null;
		/// <summary>
		/// The only block in the document. Every displayed entry lives in its Inlines as a Run
		/// followed by a LineBreak, so one entry always takes two inlines. It is replaced each time
		/// the template is applied, which discards any earlier text.
		/// </summary>
		Paragraph paragraph;

		/// <summary>
		/// The default of int.MaxValue acts as no limit, because ProcessBuffer skips trimming
		/// entirely at that value. A value of 1 keeps only the latest entry. Zero or less makes
		/// ProcessBuffer clear the display instead of adding to it.
		/// </summary>
		public static readonly DependencyProperty QueueSizeProperty = DependencyProperty.Register("QueueSize", typeof(int), typeof(WpfTextQueue), new PropertyMetadata(int.MaxValue));
		/// <summary>
		/// Defaults to true. Within this class it is read and written only through the
		/// IsBorderVisible wrapper.
		/// </summary>
		public static readonly DependencyProperty IsBorderVisibleProperty = DependencyProperty.Register("IsBorderVisible", typeof(bool), typeof(WpfTextQueue), new PropertyMetadata(true));

		/// <summary>
		/// Each hidden member that follows re-declares an inherited Control property or event with
		/// new. It is marked never browsable, so editors and property grids leave it out, and it
		/// forwards get, set, add or remove straight to base. Because new only hides the member,
		/// code that holds the control as a Control or FrameworkElement reaches the same base
		/// member, and behavior is the same either way.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; }
		}

		/// <summary>
		/// Hiding does not lock the value. A setter call, a style or XAML can still write
		/// base.Background, and whether it shows depends on the template.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Brush Background
		{
			get { return base.Background; }
			set { base.Background = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Data.BindingGroup BindingGroup
		{
			get { return base.BindingGroup; }
			set { base.BindingGroup = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Brush BorderBrush
		{
			get { return base.BorderBrush; }
			set { base.BorderBrush = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Thickness BorderThickness
		{
			get { return base.BorderThickness; }
			set { base.BorderThickness = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Geometry Clip
		{
			get { return base.Clip; }
			set { base.Clip = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool ClipToBounds
		{
			get { return base.ClipToBounds; }
			set { base.ClipToBounds = value; }
		}

		/// <summary>
		/// Only a getter is declared, matching the inherited read-only collection. Callers still
		/// add bindings to the collection it returns.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Input.CommandBindingCollection CommandBindings
		{
			get { return base.CommandBindings; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Controls.ContextMenu ContextMenu
		{
			get { return base.ContextMenu; }
			set { base.ContextMenu = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Input.Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		/// <summary>
		/// Although it is hidden from editors, DataContext is still inherited by the template's
		/// elements, the RichTextBox among them.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public object DataContext
		{
			get { return base.DataContext; }
			set { base.DataContext = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Media.Effects.Effect Effect
		{
			get { return base.Effect; }
			set { base.Effect = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public FlowDirection FlowDirection
		{
			get { return base.FlowDirection; }
			set { base.FlowDirection = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool Focusable
		{
			get { return base.Focusable; }
			set { base.Focusable = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Style FocusVisualStyle
		{
			get { return base.FocusVisualStyle; }
			set { base.FocusVisualStyle = value; }
		}

		/// <summary>
		/// No Append overload takes a font family, so every Run uses the family it inherits from
		/// its paragraph.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.Media.FontFamily FontFamily
		{
			get { return base.FontFamily; }
			set { base.FontFamily = value; }
		}

		/// <summary>
		/// The shorter Append overloads pass the paragraph's effective FontSize as the default
		/// size, not this property itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double FontSize
		{
			get { return base.FontSize; }
			set { base.FontSize = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public FontStretch FontStretch
		{
			get { return base.FontStretch; }
			set { base.FontStretch = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.FontStyle FontStyle
		{
			get { return base.FontStyle; }
			set { base.FontStyle = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.FontWeight FontWeight
		{
			get { return base.FontWeight; }
			set { base.FontWeight = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool ForceCursor
		{
			get { return base.ForceCursor; }
			set { base.ForceCursor = value; }
		}

		/// <summary>
		/// Append(string) takes paragraph.Foreground as its brush. That is the paragraph's
		/// effective, inheritable value rather than this property directly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Brush Foreground
		{
			get { return base.Foreground; }
			set { base.Foreground = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public System.Windows.HorizontalAlignment HorizontalContentAlignment
		{
			get { return base.HorizontalContentAlignment; }
			set { base.HorizontalContentAlignment = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool IsHitTestVisible
		{
			get { return base.IsHitTestVisible; }
			set { base.IsHitTestVisible = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool IsManipulationEnabled
		{
			get { return base.IsManipulationEnabled; }
			set { base.IsManipulationEnabled = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Transform LayoutTransform
		{
			get { return base.LayoutTransform; }
			set { base.LayoutTransform = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double MaxHeight
		{
			get { return base.MaxHeight; }
			set { base.MaxHeight = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double MaxWidth
		{
			get { return base.MaxWidth; }
			set { base.MaxWidth = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double MinHeight
		{
			get { return base.MinHeight; }
			set { base.MinHeight = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double MinWidth
		{
			get { return base.MinWidth; }
			set { base.MinWidth = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public double Opacity
		{
			get { return base.Opacity; }
			set { base.Opacity = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Brush OpacityMask
		{
			get { return base.OpacityMask; }
			set { base.OpacityMask = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool OverridesDefaultStyle
		{
			get { return base.OverridesDefaultStyle; }
			set { base.OverridesDefaultStyle = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Thickness Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Transform RenderTransform
		{
			get { return base.RenderTransform; }
			set { base.RenderTransform = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Point RenderTransformOrigin
		{
			get { return base.RenderTransformOrigin; }
			set { base.RenderTransformOrigin = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool SnapsToDevicePixels
		{
			get { return base.SnapsToDevicePixels; }
			set { base.SnapsToDevicePixels = value; }
		}

		/// <summary>
		/// The constructor assigns through this forwarder. A later assignment replaces the loaded
		/// style, and with it possibly the template that OnApplyTemplate depends on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public Style Style
		{
			get { return base.Style; }
			set { base.Style = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		/// <summary>
		/// A replacement template must still contain exactly one RichTextBox. Otherwise
		/// Enumerable.Single in OnApplyTemplate throws when the template is applied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public ControlTemplate Template
		{
			get { return base.Template; }
			set { base.Template = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public string Uid
		{
			get { return base.Uid; }
			set { base.Uid = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public bool UseLayoutRounding
		{
			get { return base.UseLayoutRounding; }
			set { base.UseLayoutRounding = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public VerticalAlignment VerticalContentAlignment
		{
			get { return base.VerticalContentAlignment; }
			set { base.VerticalContentAlignment = value; }
		}

		/// <summary>
		/// The events below follow the same pattern as the properties. Add and remove hand the
		/// delegate to the inherited event, so the base class raises handlers attached here exactly
		/// as before.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Controls.ContextMenuEventHandler ContextMenuClosing
		{
			add { base.ContextMenuClosing += value; }
			remove { base.ContextMenuClosing -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Controls.ContextMenuEventHandler ContextMenuOpening
		{
			add { base.ContextMenuOpening += value; }
			remove { base.ContextMenuOpening -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler DataContextChanged
		{
			add { base.DataContextChanged += value; }
			remove { base.DataContextChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler DragEnter
		{
			add { base.DragEnter += value; }
			remove { base.DragEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler DragLeave
		{
			add { base.DragLeave += value; }
			remove { base.DragLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler DragOver
		{
			add { base.DragOver += value; }
			remove { base.DragOver -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler Drop
		{
			add { base.Drop += value; }
			remove { base.Drop -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler FocusableChanged
		{
			add { base.FocusableChanged += value; }
			remove { base.FocusableChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event GiveFeedbackEventHandler GiveFeedback
		{
			add { base.GiveFeedback += value; }
			remove { base.GiveFeedback -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event RoutedEventHandler GotFocus
		{
			add { base.GotFocus += value; }
			remove { base.GotFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyboardFocusChangedEventHandler GotKeyboardFocus
		{
			add { base.GotKeyboardFocus += value; }
			remove { base.GotKeyboardFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler GotMouseCapture
		{
			add { base.GotMouseCapture += value; }
			remove { base.GotMouseCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler GotStylusCapture
		{
			add { base.GotStylusCapture += value; }
			remove { base.GotStylusCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> GotTouchCapture
		{
			add { base.GotTouchCapture += value; }
			remove { base.GotTouchCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler Initialized
		{
			add { base.Initialized += value; }
			remove { base.Initialized -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsEnabledChanged
		{
			add { base.IsEnabledChanged += value; }
			remove { base.IsEnabledChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsHitTestVisibleChanged
		{
			add { base.IsHitTestVisibleChanged += value; }
			remove { base.IsHitTestVisibleChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsKeyboardFocusedChanged
		{
			add { base.IsKeyboardFocusedChanged += value; }
			remove { base.IsKeyboardFocusedChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged
		{
			add { base.IsKeyboardFocusWithinChanged += value; }
			remove { base.IsKeyboardFocusWithinChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsMouseCapturedChanged
		{
			add { base.IsMouseCapturedChanged += value; }
			remove { base.IsMouseCapturedChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsMouseCaptureWithinChanged
		{
			add { base.IsMouseCaptureWithinChanged += value; }
			remove { base.IsMouseCaptureWithinChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsMouseDirectlyOverChanged
		{
			add { base.IsMouseDirectlyOverChanged += value; }
			remove { base.IsMouseDirectlyOverChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsStylusCapturedChanged
		{
			add { base.IsStylusCapturedChanged += value; }
			remove { base.IsStylusCapturedChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsStylusCaptureWithinChanged
		{
			add { base.IsStylusCaptureWithinChanged += value; }
			remove { base.IsStylusCaptureWithinChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsStylusDirectlyOverChanged
		{
			add { base.IsStylusDirectlyOverChanged += value; }
			remove { base.IsStylusDirectlyOverChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DependencyPropertyChangedEventHandler IsVisibleChanged
		{
			add { base.IsVisibleChanged += value; }
			remove { base.IsVisibleChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyEventHandler KeyDown
		{
			add { base.KeyDown += value; }
			remove { base.KeyDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyEventHandler KeyUp
		{
			add { base.KeyUp += value; }
			remove { base.KeyUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler LayoutUpdated
		{
			add { base.LayoutUpdated += value; }
			remove { base.LayoutUpdated -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event RoutedEventHandler Loaded
		{
			add { base.Loaded += value; }
			remove { base.Loaded -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event RoutedEventHandler LostFocus
		{
			add { base.LostFocus += value; }
			remove { base.LostFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyboardFocusChangedEventHandler LostKeyboardFocus
		{
			add { base.LostKeyboardFocus += value; }
			remove { base.LostKeyboardFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler LostMouseCapture
		{
			add { base.LostMouseCapture += value; }
			remove { base.LostMouseCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler LostStylusCapture
		{
			add { base.LostStylusCapture += value; }
			remove { base.LostStylusCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> LostTouchCapture
		{
			add { base.LostTouchCapture += value; }
			remove { base.LostTouchCapture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationBoundaryFeedbackEventArgs> ManipulationBoundaryFeedback
		{
			add { base.ManipulationBoundaryFeedback += value; }
			remove { base.ManipulationBoundaryFeedback -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationCompletedEventArgs> ManipulationCompleted
		{
			add { base.ManipulationCompleted += value; }
			remove { base.ManipulationCompleted -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationDeltaEventArgs> ManipulationDelta
		{
			add { base.ManipulationDelta += value; }
			remove { base.ManipulationDelta -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting
		{
			add { base.ManipulationInertiaStarting += value; }
			remove { base.ManipulationInertiaStarting -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationStartedEventArgs> ManipulationStarted
		{
			add { base.ManipulationStarted += value; }
			remove { base.ManipulationStarted -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.ManipulationStartingEventArgs> ManipulationStarting
		{
			add { base.ManipulationStarting += value; }
			remove { base.ManipulationStarting -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseDoubleClick
		{
			add { base.MouseDoubleClick += value; }
			remove { base.MouseDoubleClick -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseDown
		{
			add { base.MouseDown += value; }
			remove { base.MouseDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler MouseEnter
		{
			add { base.MouseEnter += value; }
			remove { base.MouseEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler MouseLeave
		{
			add { base.MouseLeave += value; }
			remove { base.MouseLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseLeftButtonDown
		{
			add { base.MouseLeftButtonDown += value; }
			remove { base.MouseLeftButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseLeftButtonUp
		{
			add { base.MouseLeftButtonUp += value; }
			remove { base.MouseLeftButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler MouseMove
		{
			add { base.MouseMove += value; }
			remove { base.MouseMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseRightButtonDown
		{
			add { base.MouseRightButtonDown += value; }
			remove { base.MouseRightButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseRightButtonUp
		{
			add { base.MouseRightButtonUp += value; }
			remove { base.MouseRightButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler MouseUp
		{
			add { base.MouseUp += value; }
			remove { base.MouseUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseWheelEventHandler MouseWheel
		{
			add { base.MouseWheel += value; }
			remove { base.MouseWheel -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler PreviewDragEnter
		{
			add { base.PreviewDragEnter += value; }
			remove { base.PreviewDragEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler PreviewDragLeave
		{
			add { base.PreviewDragLeave += value; }
			remove { base.PreviewDragLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler PreviewDragOver
		{
			add { base.PreviewDragOver += value; }
			remove { base.PreviewDragOver -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event DragEventHandler PreviewDrop
		{
			add { base.PreviewDrop += value; }
			remove { base.PreviewDrop -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event GiveFeedbackEventHandler PreviewGiveFeedback
		{
			add { base.PreviewGiveFeedback += value; }
			remove { base.PreviewGiveFeedback -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyboardFocusChangedEventHandler PreviewGotKeyboardFocus
		{
			add { base.PreviewGotKeyboardFocus += value; }
			remove { base.PreviewGotKeyboardFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyEventHandler PreviewKeyDown
		{
			add { base.PreviewKeyDown += value; }
			remove { base.PreviewKeyDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyEventHandler PreviewKeyUp
		{
			add { base.PreviewKeyUp += value; }
			remove { base.PreviewKeyUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.KeyboardFocusChangedEventHandler PreviewLostKeyboardFocus
		{
			add { base.PreviewLostKeyboardFocus += value; }
			remove { base.PreviewLostKeyboardFocus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseDoubleClick
		{
			add { base.PreviewMouseDoubleClick += value; }
			remove { base.PreviewMouseDoubleClick -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseDown
		{
			add { base.PreviewMouseDown += value; }
			remove { base.PreviewMouseDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseLeftButtonDown
		{
			add { base.PreviewMouseLeftButtonDown += value; }
			remove { base.PreviewMouseLeftButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseLeftButtonUp
		{
			add { base.PreviewMouseLeftButtonUp += value; }
			remove { base.PreviewMouseLeftButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseEventHandler PreviewMouseMove
		{
			add { base.PreviewMouseMove += value; }
			remove { base.PreviewMouseMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseRightButtonDown
		{
			add { base.PreviewMouseRightButtonDown += value; }
			remove { base.PreviewMouseRightButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseRightButtonUp
		{
			add { base.PreviewMouseRightButtonUp += value; }
			remove { base.PreviewMouseRightButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseButtonEventHandler PreviewMouseUp
		{
			add { base.PreviewMouseUp += value; }
			remove { base.PreviewMouseUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.MouseWheelEventHandler PreviewMouseWheel
		{
			add { base.PreviewMouseWheel += value; }
			remove { base.PreviewMouseWheel -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event QueryContinueDragEventHandler PreviewQueryContinueDrag
		{
			add { base.PreviewQueryContinueDrag += value; }
			remove { base.PreviewQueryContinueDrag -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusButtonEventHandler PreviewStylusButtonDown
		{
			add { base.PreviewStylusButtonDown += value; }
			remove { base.PreviewStylusButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusButtonEventHandler PreviewStylusButtonUp
		{
			add { base.PreviewStylusButtonUp += value; }
			remove { base.PreviewStylusButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusDownEventHandler PreviewStylusDown
		{
			add { base.PreviewStylusDown += value; }
			remove { base.PreviewStylusDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler PreviewStylusInAirMove
		{
			add { base.PreviewStylusInAirMove += value; }
			remove { base.PreviewStylusInAirMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler PreviewStylusInRange
		{
			add { base.PreviewStylusInRange += value; }
			remove { base.PreviewStylusInRange -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler PreviewStylusMove
		{
			add { base.PreviewStylusMove += value; }
			remove { base.PreviewStylusMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler PreviewStylusOutOfRange
		{
			add { base.PreviewStylusOutOfRange += value; }
			remove { base.PreviewStylusOutOfRange -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusSystemGestureEventHandler PreviewStylusSystemGesture
		{
			add { base.PreviewStylusSystemGesture += value; }
			remove { base.PreviewStylusSystemGesture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler PreviewStylusUp
		{
			add { base.PreviewStylusUp += value; }
			remove { base.PreviewStylusUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.TextCompositionEventHandler PreviewTextInput
		{
			add { base.PreviewTextInput += value; }
			remove { base.PreviewTextInput -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchDown
		{
			add { base.PreviewTouchDown += value; }
			remove { base.PreviewTouchDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchMove
		{
			add { base.PreviewTouchMove += value; }
			remove { base.PreviewTouchMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> PreviewTouchUp
		{
			add { base.PreviewTouchUp += value; }
			remove { base.PreviewTouchUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event QueryContinueDragEventHandler QueryContinueDrag
		{
			add { base.QueryContinueDrag += value; }
			remove { base.QueryContinueDrag -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.QueryCursorEventHandler QueryCursor
		{
			add { base.QueryCursor += value; }
			remove { base.QueryCursor -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event RequestBringIntoViewEventHandler RequestBringIntoView
		{
			add { base.RequestBringIntoView += value; }
			remove { base.RequestBringIntoView -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event SizeChangedEventHandler SizeChanged
		{
			add { base.SizeChanged += value; }
			remove { base.SizeChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Data.DataTransferEventArgs> SourceUpdated
		{
			add { base.SourceUpdated += value; }
			remove { base.SourceUpdated -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusButtonEventHandler StylusButtonDown
		{
			add { base.StylusButtonDown += value; }
			remove { base.StylusButtonDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusButtonEventHandler StylusButtonUp
		{
			add { base.StylusButtonUp += value; }
			remove { base.StylusButtonUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusDownEventHandler StylusDown
		{
			add { base.StylusDown += value; }
			remove { base.StylusDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusEnter
		{
			add { base.StylusEnter += value; }
			remove { base.StylusEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusInAirMove
		{
			add { base.StylusInAirMove += value; }
			remove { base.StylusInAirMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusInRange
		{
			add { base.StylusInRange += value; }
			remove { base.StylusInRange -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusLeave
		{
			add { base.StylusLeave += value; }
			remove { base.StylusLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusMove
		{
			add { base.StylusMove += value; }
			remove { base.StylusMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusOutOfRange
		{
			add { base.StylusOutOfRange += value; }
			remove { base.StylusOutOfRange -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusSystemGestureEventHandler StylusSystemGesture
		{
			add { base.StylusSystemGesture += value; }
			remove { base.StylusSystemGesture -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.StylusEventHandler StylusUp
		{
			add { base.StylusUp += value; }
			remove { base.StylusUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Data.DataTransferEventArgs> TargetUpdated
		{
			add { base.TargetUpdated += value; }
			remove { base.TargetUpdated -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event System.Windows.Input.TextCompositionEventHandler TextInput
		{
			add { base.TextInput += value; }
			remove { base.TextInput -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event ToolTipEventHandler ToolTipClosing
		{
			add { base.ToolTipClosing += value; }
			remove { base.ToolTipClosing -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event ToolTipEventHandler ToolTipOpening
		{
			add { base.ToolTipOpening += value; }
			remove { base.ToolTipOpening -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> TouchDown
		{
			add { base.TouchDown += value; }
			remove { base.TouchDown -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> TouchEnter
		{
			add { base.TouchEnter += value; }
			remove { base.TouchEnter -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> TouchLeave
		{
			add { base.TouchLeave += value; }
			remove { base.TouchLeave -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> TouchMove
		{
			add { base.TouchMove += value; }
			remove { base.TouchMove -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event EventHandler<System.Windows.Input.TouchEventArgs> TouchUp
		{
			add { base.TouchUp += value; }
			remove { base.TouchUp -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		new public event RoutedEventHandler Unloaded
		{
			add { base.Unloaded += value; }
			remove { base.Unloaded -= value; }
		}

		/// <summary>
		/// Runs from the ApplyTemplate call in the constructor and again whenever WPF applies a
		/// template. It searches the control's visual descendants through
		/// Helpers.FindVisualChildren and demands exactly one RichTextBox. Enumerable.Single throws
		/// InvalidOperationException if the template holds none or several. It then gives that box
		/// a new FlowDocument holding one new Paragraph, so earlier entries are dropped and later
		/// Appends write to the new paragraph.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// The local variable shadows the field of the same name, and the next line copies it
			// into the field.
			RichTextBox core = Enumerable.Single(Helpers.FindVisualChildren<RichTextBox>(this));
			this.core = core;
			// The assignment inside the constructor call both stores the paragraph and makes it
			// the document's only block. This keeps the field and the displayed document in step.
			this.core.Document = new FlowDocument(paragraph = new Paragraph());
		}

		/// <summary>
		/// Counts entries, not lines or characters. Lowering the value does not trim the display at
		/// once, because the property registers no change callback. The excess is removed the next
		/// time ProcessBuffer runs.
		/// </summary>
		[Description("Maximum number of text entries in the queue")]
		public int QueueSize
		{
			// GetValue returns the effective value, so a local value, a style setter, a binding or
			// the int.MaxValue default all take effect here.
			get { return (int)GetValue(QueueSizeProperty); }
			set { SetValue(QueueSizeProperty, value); }
		}

		[Description("Specifies whether the border of the control is visible")]
		public bool IsBorderVisible
		{
			get { return (bool)GetValue(IsBorderVisibleProperty); }
			set { SetValue(IsBorderVisibleProperty, value); }
		}

		/// <summary>
		/// Holds Runs waiting to be shown, oldest first. When not locked and QueueSize is positive,
		/// ProcessBuffer drains it on every Append. While locked, Append caps it at QueueSize Runs.
		/// </summary>
		Queue<Run> buffer = new Queue<Run>();

		/// <summary>
		/// Moves every pending Run into the paragraph, oldest first, trimming the paragraph before
		/// each insertion so it never holds more than QueueSize entries. It then scrolls to the
		/// newest text. Append calls it when not locked, and UnlockOutput calls it after a lock.
		/// </summary>
		void ProcessBuffer()
		{
			// A positive QueueSize adds entries. Zero or a negative value takes the else branch,
			// which only empties the paragraph.
			if (QueueSize > 0)
			{
				// BeginChange and EndChange bracket all removals and additions as one change block
				// of the RichTextBox. A flush of many pending Runs is therefore treated as a
				// single edit instead of one per inline.
				core.BeginChange();
				// Each pass moves one Run, and the trim inside is checked again for every Run. A
				// flush of more pending Runs than QueueSize therefore ends with only the last
				// QueueSize of them visible.
				while (buffer.Count>0)
				{
					// Removes the first inline until at most (QueueSize - 1) * 2 remain, which
					// leaves room for the Run and LineBreak about to be added. For example, with
					// QueueSize 3 the limit is 4. Six inlines (three entries) exceed it, so two
					// removals take the oldest Run and its LineBreak, and the two additions bring
					// the count back to six. With QueueSize 1 the limit is 0, so everything is
					// removed. The loop is skipped when QueueSize is int.MaxValue.
					while (QueueSize < int.MaxValue && paragraph.Inlines.Count >(QueueSize - 1) * 2)
						paragraph.Inlines.Remove(paragraph.Inlines.FirstInline);
					// The Run goes in first and the LineBreak after it, so each entry ends its own
					// line. Removing from the front then always takes a Run before its break.
					paragraph.Inlines.Add(buffer.Dequeue());
					// A new LineBreak is created for each entry, because an inline element can
					// belong to only one place in a document.
					paragraph.Inlines.Add(new LineBreak());
				}
				// ScrollToEnd and moving the caret to DocumentEnd keep the newest entry in view.
				// The caret is set after all additions, so it lands after the final LineBreak.
				core.ScrollToEnd();
				core.CaretPosition = core.CaretPosition.DocumentEnd;
				// Closes the change block opened above. The else branch needs no block, since it
				// makes a single Clear call.
				core.EndChange();
			}
			else
				paragraph.Inlines.Clear();
		}

		/// <summary>
		/// True between LockOutput and UnlockOutput. While it is set, Append only queues Runs and
		/// leaves the document untouched.
		/// </summary>
		bool buffering = false;

		/// <summary>
		/// Starts collecting entries without displaying them. Calling it twice has the same effect
		/// as calling it once: there is no nesting count, so a single UnlockOutput ends locked
		/// mode.
		/// </summary>
		public void LockOutput()
		{
			buffering = true;
		}

		/// <summary>
		/// Ends locked mode and flushes whatever Append kept. With an empty buffer, nothing is
		/// redrawn or scrolled. For example, with QueueSize 2, locking and then appending A, B and
		/// C leaves B and C in the buffer. Unlocking shows those two and trims older displayed
		/// entries as the flush goes.
		/// </summary>
		public void UnlockOutput()
		{
			buffering = false;
			if (buffer.Count > 0)
				ProcessBuffer();
		}

		/// <summary>
		/// Every other Append overload ends here. It builds a Run carrying the text and the given
		/// formatting, queues it, and then either shows it at once or, while locked, keeps only the
		/// newest QueueSize pending Runs. Formatting is set on the Run itself, so it overrides what
		/// the paragraph would pass down and each entry keeps its own look.
		/// </summary>
		public void Append(string text, Brush brush, double size, FontStyle style, FontWeight weight, TextDecorationCollection decorations)
		{
			// The text goes into the Run as given. A string containing line breaks still counts as
			// a single entry for trimming.
			var run = new Run(text);
			run.Foreground = brush;
			run.FontSize = size;
			run.FontStyle = style;
			run.FontWeight = weight;
			run.TextDecorations = decorations;
			// The Run always goes through the buffer, even when it is shown straight away. That
			// makes ProcessBuffer the only place that writes entries into the paragraph.
			buffer.Enqueue(run);
			// The else pairs with this if, not with the while, because the while body is the
			// single Dequeue statement. While locked, the buffer is cut to the newest QueueSize
			// Runs: with QueueSize 0 it ends empty, and at int.MaxValue nothing is dropped.
			if (buffering)
				while (buffer.Count > QueueSize)
					buffer.Dequeue();
			else
				ProcessBuffer();
		}

		/// <summary>
		/// The shorter overloads fill each omitted argument from the paragraph's current effective
		/// value, whether that value is set on the paragraph or inherited. They all read the
		/// paragraph, so the template must already be applied.
		/// </summary>
		public void Append(string text, Brush brush, double size, FontStyle style, FontWeight weight)
		{
			Append(text, brush, size, style, weight, paragraph.TextDecorations);
		}

		/// <summary>
		/// Only the weight and the decorations come from the paragraph. The caller fixes the brush,
		/// size and style.
		/// </summary>
		public void Append(string text, Brush brush, double size, FontStyle style)
		{
			Append(text, brush, size, style, paragraph.FontWeight, paragraph.TextDecorations);
		}

		/// <summary>
		/// The caller sets the brush and size. Style, weight and decorations follow the paragraph.
		/// </summary>
		public void Append(string text, Brush brush, double size)
		{
			Append(text, brush, size, paragraph.FontStyle, paragraph.FontWeight, paragraph.TextDecorations);
		}

		/// <summary>
		/// The caller sets only the brush. Size, style, weight and decorations are taken from the
		/// paragraph.
		/// </summary>
		public void Append(string text, Brush brush)
		{
			Append(text, brush, paragraph.FontSize, paragraph.FontStyle, paragraph.FontWeight, paragraph.TextDecorations);
		}

		public void Append(string text)
		{
			// Even the brush is taken from the paragraph, so plain entries look like the
			// paragraph's default text.
			Append(text, paragraph.Foreground, paragraph.FontSize, paragraph.FontStyle, paragraph.FontWeight, paragraph.TextDecorations);
		}

		/// <summary>
		/// Removes every displayed entry in one call, outside any BeginChange block. Runs still
		/// waiting in the buffer are not touched, so if Clear is called while locked, UnlockOutput
		/// still shows them afterwards.
		/// </summary>
		public void Clear()
		{
			paragraph.Inlines.Clear();
		}
	}
}
