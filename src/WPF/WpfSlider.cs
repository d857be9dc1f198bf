/*
 * Wraps a WPF Slider that sits inside this control's template and re-publishes its value changes
 * as a plain ValueChanged event that carries a WpfSliderValueChanged. The constructor loads a
 * style and applies the template at once, so OnApplyTemplate finds the inner Slider and subscribes
 * to its value and keyboard-focus events; from then on OnValueChanged passes each new value to the
 * subscribers held in one delegate field. Value, Minimum and Maximum are dependency properties
 * whose coerce and change callbacks hold Minimum ≤ Value ≤ Maximum. Many inherited members are
 * redeclared with new only to hide them from editors.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Keyboard = System.Windows.Input.Keyboard;

/*
 * Contains an implementation of a custom, WPF-based slider, which has no widgets. Designed to be easily styled by the end
 * user. Morover it propagates the ValueChanged event.
 * */
namespace Selvinex.WPF
{
    /// <summary>
    /// The designer's default event is the ValueChanged event declared further down. It is a
    /// delegate event with custom accessors, not a routed event, so handlers added in XAML or in
    /// code go through those accessors.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    class WpfSlider : Control
    {
        /// <summary>
        /// Provides value change event handler.
        /// </summary>
        Action<WpfSliderValueChanged> _valueChangedEventHandler = new Action<WpfSliderValueChanged>(val => { });

        // Dependency properties

        /// <summary>
        /// Value property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double),
                typeof(WpfSlider), new PropertyMetadata((double)0, ValueChangedCallback, ValueCoerceCallback));

        /// <summary>
        /// Minimum property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum",
            typeof (double), typeof (WpfSlider), new PropertyMetadata((double) 0, MinimumChangedCallback, MinimumCoerceCallback));

        /// <summary>
        /// Maximum property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum",
            typeof (double), typeof (WpfSlider), new PropertyMetadata((double) 100, MaximumChangedCallback, MaximumCoerceCallback));

        /// <summary>
        /// SmallChange property.
        /// </summary>
        public static readonly DependencyProperty SmallChangeProperty =
            DependencyProperty.Register("SmallChange", typeof (double),
                typeof (WpfSlider), new PropertyMetadata((double) 1));

        /// <summary>
        /// LargeChange property.
        /// </summary>
        public static readonly DependencyProperty LargeChangeProperty =
            DependencyProperty.Register("LargeChange", typeof (double),
                typeof (WpfSlider), new PropertyMetadata((double) 10));

        /// <summary>
        /// Orientation property.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof (Orientation),
                typeof (WpfSlider), new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// IsFocusVisible property.
        /// </summary>
        public static readonly DependencyProperty IsFocusVisibleProperty =
            DependencyProperty.Register("IsFocusVisible", typeof (bool),
                typeof (WpfSlider), new PropertyMetadata(false));

        // Hides not used attributes

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool AllowDrop
        {
            // Each hidden member pairs new with EditorBrowsable(Never) and Browsable(false), so
            // IntelliSense and property grids stop listing it. The body only forwards to base, so
            // reading or writing through a WpfSlider reference behaves exactly like the inherited
            // member.
            get { return base.AllowDrop; } set { base.AllowDrop = value; }
        }
        /// <summary>
        /// Background, like the other brush and border members hidden here, still reaches the base
        /// dependency property. A value set in code or in a style setter is stored as usual, and
        /// the template loaded in the constructor decides whether it is drawn.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Brush Background
        {
            get { return base.Background; } set { base.Background = value; }
        }
        /// <summary>
        /// BindingGroup is inherited down the element tree, so hiding it from editors leaves
        /// bindings inside the template grouped as they were.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new BindingGroup BindingGroup
        {
            get { return base.BindingGroup; } set { base.BindingGroup = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Brush BorderBrush
        {
            get { return base.BorderBrush; } set { base.BorderBrush = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Thickness BorderThickness
        {
            get { return base.BorderThickness; } set { base.BorderThickness = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Geometry Clip
        {
            get { return base.Clip; } set { base.Clip = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool ClipToBounds
        {
            get { return base.ClipToBounds; } set { base.ClipToBounds = value; }
        }
        /// <summary>
        /// CommandBindings has only a getter here, matching the base member, which exposes a
        /// collection to add to rather than a property to replace.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new CommandBindingCollection CommandBindings
        {
            get { return base.CommandBindings; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new ContextMenu ContextMenu
        {
            get { return base.ContextMenu; } set { base.ContextMenu = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Cursor Cursor
        {
            get { return base.Cursor; } set { base.Cursor = value; }
        }
        /// <summary>
        /// Hiding DataContext affects editors only. It remains the inherited base property, so
        /// bindings inside the template still resolve against whatever DataContext flows down from
        /// parent elements.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new object DataContext
        {
            get { return base.DataContext; } set { base.DataContext = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Effect Effect
        {
            get { return base.Effect; } set { base.Effect = value; }
        }
        /// <summary>
        /// FlowDirection still applies. In a right-to-left flow WPF mirrors the template's content,
        /// which can reverse the apparent direction of a horizontal inner Slider.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new FlowDirection FlowDirection
        {
            get { return base.FlowDirection; } set { base.FlowDirection = value; }
        }
        /// <summary>
        /// Focusable concerns this outer control. The focus events this class reacts to are
        /// subscribed on the inner Slider, not on this control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool Focusable
        {
            get { return base.Focusable; } set { base.Focusable = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Style FocusVisualStyle
        {
            get { return base.FocusVisualStyle; } set { base.FocusVisualStyle = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new System.Windows.Media.FontFamily FontFamily
        {
            get { return base.FontFamily; } set { base.FontFamily = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double FontSize
        {
            get { return base.FontSize; } set { base.FontSize = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new FontStretch FontStretch
        {
            get { return base.FontStretch; } set { base.FontStretch = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new FontStyle FontStyle
        {
            get { return base.FontStyle; } set { base.FontStyle = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new FontWeight FontWeight
        {
            get { return base.FontWeight; } set { base.FontWeight = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool ForceCursor
        {
            get { return base.ForceCursor; } set { base.ForceCursor = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Brush Foreground
        {
            get { return base.Foreground; } set { base.Foreground = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new HorizontalAlignment HorizontalContentAlignment
        {
            get { return base.HorizontalContentAlignment; } set { base.HorizontalContentAlignment = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool IsHitTestVisible
        {
            get { return base.IsHitTestVisible; } set { base.IsHitTestVisible = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool IsManipulationEnabled
        {
            get { return base.IsManipulationEnabled; } set { base.IsManipulationEnabled = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool IsTabStop
        {
            get { return base.IsTabStop; } set { base.IsTabStop = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Transform LayoutTransform
        {
            get { return base.LayoutTransform; } set { base.LayoutTransform = value; }
        }
        /// <summary>
        /// The size limits hidden here still feed WPF layout. MeasureOverride further down also
        /// caps the desired size at 16 by 16, whatever these limits allow.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double MaxHeight
        {
            get { return base.MaxHeight; } set { base.MaxHeight = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double MaxWidth
        {
            get { return base.MaxWidth; } set { base.MaxWidth = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double MinHeight
        {
            get { return base.MinHeight; } set { base.MinHeight = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double MinWidth
        {
            get { return base.MinWidth; } set { base.MinWidth = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new double Opacity
        {
            get { return base.Opacity; } set { base.Opacity = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Brush OpacityMask
        {
            get { return base.OpacityMask; } set { base.OpacityMask = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool OverridesDefaultStyle
        {
            get { return base.OverridesDefaultStyle; } set { base.OverridesDefaultStyle = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Thickness Padding
        {
            get { return base.Padding; } set { base.Padding = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Transform RenderTransform
        {
            get { return base.RenderTransform; } set { base.RenderTransform = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Point RenderTransformOrigin
        {
            get { return base.RenderTransformOrigin; } set { base.RenderTransformOrigin = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool SnapsToDevicePixels
        {
            get { return base.SnapsToDevicePixels; } set { base.SnapsToDevicePixels = value; }
        }
        /// <summary>
        /// The constructor assigns through this Style forwarder. If a later Style brings a new
        /// template, that template must still contain exactly one Slider for OnApplyTemplate to
        /// succeed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Style Style
        {
            get { return base.Style; } set { base.Style = value; }
        }
        /// <summary>
        /// TabIndex orders this outer control among its siblings. Arriving by Tab is one of the key
        /// states OnGotKeyboardFocus checks before it shows the focus indicator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new int TabIndex
        {
            get { return base.TabIndex; } set { base.TabIndex = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new object Tag
        {
            get { return base.Tag; } set { base.Tag = value; }
        }
        /// <summary>
        /// OnApplyTemplate searches the template assigned here. Its Single call throws
        /// InvalidOperationException when the search yields no Slider or more than one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new ControlTemplate Template
        {
            get { return base.Template; } set { base.Template = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new string Uid
        {
            get { return base.Uid; } set { base.Uid = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new bool UseLayoutRounding { get { return base.UseLayoutRounding; } set { base.UseLayoutRounding = value; } }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new VerticalAlignment VerticalContentAlignment
        {
            get { return base.VerticalContentAlignment; } set { base.VerticalContentAlignment = value; }
        }

        /// <summary>
        /// The hidden events all follow one pattern: add and remove pass the handler straight to
        /// the base event. Subscriptions therefore land on the same routed or CLR event that the
        /// base class raises.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event ContextMenuEventHandler ContextMenuClosing
        {
            add { base.ContextMenuClosing += value; }
            remove { base.ContextMenuClosing -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event ContextMenuEventHandler ContextMenuOpening
        {
            add { base.ContextMenuOpening += value; }
            remove { base.ContextMenuOpening -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler DataContextChanged
        {
            add { base.DataContextChanged += value; }
            remove { base.DataContextChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler Drop
        {
            add { base.Drop += value; }
            remove { base.Drop -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler FocusableChanged
        {
            add { base.FocusableChanged += value; }
            remove { base.FocusableChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event GiveFeedbackEventHandler GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event RoutedEventHandler GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyboardFocusChangedEventHandler GotKeyboardFocus
        {
            add { base.GotKeyboardFocus += value; }
            remove { base.GotKeyboardFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler GotMouseCapture
        {
            add { base.GotMouseCapture += value; }
            remove { base.GotMouseCapture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler GotStylusCapture
        {
            add { base.GotStylusCapture += value; }
            remove { base.GotStylusCapture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> GotTouchCapture
        {
            add { base.GotTouchCapture += value; }
            remove { base.GotTouchCapture -= value; }
        }
        /// <summary>
        /// The constructor finishes loading the style and applying the template before outside code
        /// can add handlers to these events, so no subscriber can observe that setup.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler Initialized
        {
            add { base.Initialized += value; }
            remove { base.Initialized -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsEnabledChanged
        {
            add { base.IsEnabledChanged += value; }
            remove { base.IsEnabledChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsHitTestVisibleChanged
        {
            add { base.IsHitTestVisibleChanged += value; }
            remove { base.IsHitTestVisibleChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusedChanged
        {
            add { base.IsKeyboardFocusedChanged += value; }
            remove { base.IsKeyboardFocusedChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged
        {
            add { base.IsKeyboardFocusWithinChanged += value; }
            remove { base.IsKeyboardFocusWithinChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseCapturedChanged
        {
            add { base.IsMouseCapturedChanged += value; }
            remove { base.IsMouseCapturedChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseCaptureWithinChanged
        {
            add { base.IsMouseCaptureWithinChanged += value; }
            remove { base.IsMouseCaptureWithinChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseDirectlyOverChanged
        {
            add { base.IsMouseDirectlyOverChanged += value; }
            remove { base.IsMouseDirectlyOverChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusCapturedChanged
        {
            add { base.IsStylusCapturedChanged += value; }
            remove { base.IsStylusCapturedChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusCaptureWithinChanged
        {
            add { base.IsStylusCaptureWithinChanged += value; }
            remove { base.IsStylusCaptureWithinChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusDirectlyOverChanged
        {
            add { base.IsStylusDirectlyOverChanged += value; }
            remove { base.IsStylusDirectlyOverChanged -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsVisibleChanged
        {
            add { base.IsVisibleChanged += value; }
            remove { base.IsVisibleChanged -= value; }
        }
        /// <summary>
        /// Keyboard events here are separate from IsFocusVisible. OnGotKeyboardFocus decides that
        /// flag by polling key state through Keyboard.IsKeyDown, not by listening to key events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyEventHandler KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyEventHandler KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler LayoutUpdated
        {
            add { base.LayoutUpdated += value; }
            remove { base.LayoutUpdated -= value; }
        }
        /// <summary>
        /// Wiring the inner Slider does not wait for Loaded. The constructor applies the template
        /// itself, and OnApplyTemplate attaches the Slider handlers at that point.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event RoutedEventHandler Loaded
        {
            add { base.Loaded += value; }
            remove { base.Loaded -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event RoutedEventHandler LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyboardFocusChangedEventHandler LostKeyboardFocus
        {
            add { base.LostKeyboardFocus += value; }
            remove { base.LostKeyboardFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler LostMouseCapture
        {
            add { base.LostMouseCapture += value; }
            remove { base.LostMouseCapture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler LostStylusCapture
        {
            add { base.LostStylusCapture += value; }
            remove { base.LostStylusCapture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> LostTouchCapture
        {
            add { base.LostTouchCapture += value; }
            remove { base.LostTouchCapture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationBoundaryFeedbackEventArgs> ManipulationBoundaryFeedback
        {
            add { base.ManipulationBoundaryFeedback += value; }
            remove { base.ManipulationBoundaryFeedback -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted
        {
            add { base.ManipulationCompleted += value; }
            remove { base.ManipulationCompleted -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta
        {
            add { base.ManipulationDelta += value; }
            remove { base.ManipulationDelta -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting
        {
            add { base.ManipulationInertiaStarting += value; }
            remove { base.ManipulationInertiaStarting -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationStartedEventArgs> ManipulationStarted
        {
            add { base.ManipulationStarted += value; }
            remove { base.ManipulationStarted -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<ManipulationStartingEventArgs> ManipulationStarting
        {
            add { base.ManipulationStarting += value; }
            remove { base.ManipulationStarting -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }
        /// <summary>
        /// Mouse events raised over the inner Slider bubble up to this control as routed events.
        /// These forwarders attach through the ordinary accessors, which do not receive events a
        /// child has already marked handled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseLeftButtonDown
        {
            add { base.MouseLeftButtonDown += value; }
            remove { base.MouseLeftButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseLeftButtonUp
        {
            add { base.MouseLeftButtonUp += value; }
            remove { base.MouseLeftButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseRightButtonDown
        {
            add { base.MouseRightButtonDown += value; }
            remove { base.MouseRightButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseRightButtonUp
        {
            add { base.MouseRightButtonUp += value; }
            remove { base.MouseRightButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseWheelEventHandler MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }
        /// <summary>
        /// Preview events tunnel from the root toward the element under the input. Handlers added
        /// here therefore run before the inner Slider gets the same input.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler PreviewDragEnter
        {
            add { base.PreviewDragEnter += value; }
            remove { base.PreviewDragEnter -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler PreviewDragLeave
        {
            add { base.PreviewDragLeave += value; }
            remove { base.PreviewDragLeave -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler PreviewDragOver
        {
            add { base.PreviewDragOver += value; }
            remove { base.PreviewDragOver -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event DragEventHandler PreviewDrop
        {
            add { base.PreviewDrop += value; }
            remove { base.PreviewDrop -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event GiveFeedbackEventHandler PreviewGiveFeedback
        {
            add { base.PreviewGiveFeedback += value; }
            remove { base.PreviewGiveFeedback -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyboardFocusChangedEventHandler PreviewGotKeyboardFocus
        {
            add { base.PreviewGotKeyboardFocus += value; }
            remove { base.PreviewGotKeyboardFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyEventHandler PreviewKeyDown
        {
            add { base.PreviewKeyDown += value; }
            remove { base.PreviewKeyDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyEventHandler PreviewKeyUp
        {
            add { base.PreviewKeyUp += value; }
            remove { base.PreviewKeyUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event KeyboardFocusChangedEventHandler PreviewLostKeyboardFocus
        {
            add { base.PreviewLostKeyboardFocus += value; }
            remove { base.PreviewLostKeyboardFocus -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseDoubleClick
        {
            add { base.PreviewMouseDoubleClick += value; }
            remove { base.PreviewMouseDoubleClick -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseDown
        {
            add { base.PreviewMouseDown += value; }
            remove { base.PreviewMouseDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseLeftButtonDown
        {
            add { base.PreviewMouseLeftButtonDown += value; }
            remove { base.PreviewMouseLeftButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseLeftButtonUp
        {
            add { base.PreviewMouseLeftButtonUp += value; }
            remove { base.PreviewMouseLeftButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseEventHandler PreviewMouseMove
        {
            add { base.PreviewMouseMove += value; }
            remove { base.PreviewMouseMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseRightButtonDown
        {
            add { base.PreviewMouseRightButtonDown += value; }
            remove { base.PreviewMouseRightButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseRightButtonUp
        {
            add { base.PreviewMouseRightButtonUp += value; }
            remove { base.PreviewMouseRightButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseUp
        {
            add { base.PreviewMouseUp += value; }
            remove { base.PreviewMouseUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event MouseWheelEventHandler PreviewMouseWheel
        {
            add { base.PreviewMouseWheel += value; }
            remove { base.PreviewMouseWheel -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event QueryContinueDragEventHandler PreviewQueryContinueDrag
        {
            add { base.PreviewQueryContinueDrag += value; }
            remove { base.PreviewQueryContinueDrag -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusButtonEventHandler PreviewStylusButtonDown
        {
            add { base.PreviewStylusButtonDown += value; }
            remove { base.PreviewStylusButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusButtonEventHandler PreviewStylusButtonUp
        {
            add { base.PreviewStylusButtonUp += value; }
            remove { base.PreviewStylusButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusDownEventHandler PreviewStylusDown
        {
            add { base.PreviewStylusDown += value; }
            remove { base.PreviewStylusDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler PreviewStylusInAirMove
        {
            add { base.PreviewStylusInAirMove += value; }
            remove { base.PreviewStylusInAirMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler PreviewStylusInRange
        {
            add { base.PreviewStylusInRange += value; }
            remove { base.PreviewStylusInRange -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler PreviewStylusMove
        {
            add { base.PreviewStylusMove += value; }
            remove { base.PreviewStylusMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler PreviewStylusOutOfRange
        {
            add { base.PreviewStylusOutOfRange += value; }
            remove { base.PreviewStylusOutOfRange -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusSystemGestureEventHandler PreviewStylusSystemGesture
        {
            add { base.PreviewStylusSystemGesture += value; }
            remove { base.PreviewStylusSystemGesture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler PreviewStylusUp
        {
            add { base.PreviewStylusUp += value; }
            remove { base.PreviewStylusUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event TextCompositionEventHandler PreviewTextInput
        {
            add { base.PreviewTextInput += value; }
            remove { base.PreviewTextInput -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchDown
        {
            add { base.PreviewTouchDown += value; }
            remove { base.PreviewTouchDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchMove
        {
            add { base.PreviewTouchMove += value; }
            remove { base.PreviewTouchMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchUp
        {
            add { base.PreviewTouchUp += value; }
            remove { base.PreviewTouchUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event QueryContinueDragEventHandler QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event QueryCursorEventHandler QueryCursor
        {
            add { base.QueryCursor += value; }
            remove { base.QueryCursor -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event RequestBringIntoViewEventHandler RequestBringIntoView
        {
            add { base.RequestBringIntoView += value; }
            remove { base.RequestBringIntoView -= value; }
        }
        /// <summary>
        /// MeasureOverride reports a desired size of at most 16 by 16. Arrange can still give the
        /// control a different final size, and that final size is what SizeChanged reports.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event SizeChangedEventHandler SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }
        /// <summary>
        /// SourceUpdated and TargetUpdated fire only for bindings created with
        /// NotifyOnSourceUpdated or NotifyOnTargetUpdated set. Hiding the events does not change
        /// that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<DataTransferEventArgs> SourceUpdated
        {
            add { base.SourceUpdated += value; }
            remove { base.SourceUpdated -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusButtonEventHandler StylusButtonDown
        {
            add { base.StylusButtonDown += value; }
            remove { base.StylusButtonDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusButtonEventHandler StylusButtonUp
        {
            add { base.StylusButtonUp += value; }
            remove { base.StylusButtonUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusDownEventHandler StylusDown
        {
            add { base.StylusDown += value; }
            remove { base.StylusDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusEnter
        {
            add { base.StylusEnter += value; }
            remove { base.StylusEnter -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusInAirMove
        {
            add { base.StylusInAirMove += value; }
            remove { base.StylusInAirMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusInRange
        {
            add { base.StylusInRange += value; }
            remove { base.StylusInRange -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusLeave
        {
            add { base.StylusLeave += value; }
            remove { base.StylusLeave -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusMove
        {
            add { base.StylusMove += value; }
            remove { base.StylusMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusOutOfRange
        {
            add { base.StylusOutOfRange += value; }
            remove { base.StylusOutOfRange -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusSystemGestureEventHandler StylusSystemGesture
        {
            add { base.StylusSystemGesture += value; }
            remove { base.StylusSystemGesture -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event StylusEventHandler StylusUp
        {
            add { base.StylusUp += value; }
            remove { base.StylusUp -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<DataTransferEventArgs> TargetUpdated
        {
            add { base.TargetUpdated += value; }
            remove { base.TargetUpdated -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event TextCompositionEventHandler TextInput
        {
            add { base.TextInput += value; }
            remove { base.TextInput -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event ToolTipEventHandler ToolTipClosing
        {
            add { base.ToolTipClosing += value; }
            remove { base.ToolTipClosing -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event ToolTipEventHandler ToolTipOpening
        {
            add { base.ToolTipOpening += value; }
            remove { base.ToolTipOpening -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchDown
        {
            add { base.TouchDown += value; }
            remove { base.TouchDown -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchEnter
        {
            add { base.TouchEnter += value; }
            remove { base.TouchEnter -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchLeave
        {
            add { base.TouchLeave += value; }
            remove { base.TouchLeave -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchMove
        {
            add { base.TouchMove += value; }
            remove { base.TouchMove -= value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchUp
        {
            add { base.TouchUp += value; }
            remove { base.TouchUp -= value; }
        }

        /// <summary>
        /// Unloaded does not detach anything. The handlers OnApplyTemplate adds to the inner Slider
        /// stay attached for as long as that Slider is referenced.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new event RoutedEventHandler Unloaded
        {
            add { base.Unloaded += value; }
            remove { base.Unloaded -= value; }
        }

        // Constructor
        public WpfSlider()
        {
            // The style from Helpers.LoadStyle is assigned before ApplyTemplate because
            // ApplyTemplate builds the visual tree from the template in effect at that moment.
            // Swapping the two lines would apply a template before this style is set.
            Style = Helpers.LoadStyle(typeof(WpfSlider));
            // Calling ApplyTemplate here, instead of waiting for the first layout pass, runs
            // OnApplyTemplate during construction. The inner Slider's ValueChanged is therefore
            // hooked before the control is placed in a tree.
            ApplyTemplate();
        }

        /// <summary>
        /// Called after template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Get the internal slider
            var slider = ((Slider)(Helpers.FindVisualChildren<Slider>(this)).Single());

            // Register handlers
            slider.ValueChanged += OnValueChanged;
            // OnGotKeyboardFocus sets IsFocusVisible only when Tab or an arrow key is held down at
            // the moment focus arrives, so focus gained by a mouse click leaves it false. These
            // two handlers are the only code in the class that writes the property through its
            // private setter.
            slider.GotKeyboardFocus += OnGotKeyboardFocus;
            // Because these are the inner Slider's own focus events, IsFocusVisible tracks
            // keyboard focus on that element. When focus leaves the Slider, the flag is cleared
            // even if focus stays within this control.
            slider.LostKeyboardFocus += OnLostKeyboardFocus;
        }

        // Forces the control to have static size
        protected override Size MeasureOverride(Size constraint)
        {
            // Each dimension is the smaller of the offered space and 16, regardless of what the
            // template's content would ask for. With an unbounded (PositiveInfinity) constraint
            // the result is 16 by 16; with 200 wide by 10 high it is 16 by 10.
            return new Size(Math.Min(constraint.Width, 16), Math.Min(constraint.Height, 16));
        }

        /// <summary>
        /// Actual value of the slider.
        /// </summary>
        [Description("Actual slider value")]
        public double Value
        {
            // Returns the effective, coerced value. ValueCoerceCallback clamps each candidate to
            // the current Minimum and Maximum; NaN fails both of its comparisons and is returned
            // unchanged.
            get { return (double)this.GetValue(ValueProperty); }
            // Assigning stores the base value; WPF then runs ValueCoerceCallback and, if the
            // effective value changed, ValueChangedCallback. With a range of 0 to 100, setting 150
            // keeps 150 as the base value and makes Value read 100.
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Slider value has changed.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event arguments.</param>
        static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Coerces the value into the range between minimum and maximum.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="value">Value to coerce.</param>
        /// <returns>Value between minimum and maximum.</returns>
        static object ValueCoerceCallback(DependencyObject d, object value)
        {
            // Minimum is tested first, so a candidate below it returns Minimum without checking
            // Maximum. With a range of 0 to 100, a candidate of -5 returns 0.
            if ((double) value < (d as WpfSlider).Minimum)
                return (d as WpfSlider).Minimum;
            // With Minimum 20 and Maximum 80, a candidate of 90 fails the first test and passes
            // this one, so 80 is returned. A candidate of 50 passes neither test and comes back as
            // the same boxed object.
            if ((double)value > (d as WpfSlider).Maximum)
                return (d as WpfSlider).Maximum;
            return value;
        }

        // Minimum

        /// <summary>
        /// Minimum value range of the slider.
        /// </summary>
        [Description("Minimum possible slider value")]
        public double Minimum
        {
            // MinimumCoerceCallback caps the effective Minimum at Maximum: with Maximum 100,
            // setting 150 keeps base 150 and Minimum reads 100. Raising Maximum to 200 later does
            // not re-coerce Minimum, because MaximumChangedCallback re-coerces it only when the
            // new Maximum is below it.
            get { return (double)this.GetValue(MinimumProperty); }
            // Setting Minimum runs MinimumCoerceCallback first. If the effective value then
            // changes, MinimumChangedCallback runs and re-coerces Value into the new range.
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Minimum changed callback.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event argument.</param>
        static void MinimumChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If minimum is larger than maximum, compress maximum with it
            if ((double)e.NewValue > (d as WpfSlider).Maximum)
                d.CoerceValue(MaximumProperty);
            // Value is re-coerced on every Minimum change, starting again from Value's stored base
            // value. With base 50, raising Minimum to 70 makes Value read 70, and lowering Minimum
            // back to 0 lets Value read 50 again. Only this control's Value property changes; the
            // ValueChanged event is raised from the inner Slider.
            d.CoerceValue(ValueProperty);
        }

        /// <summary>
        /// Coerces the minimum to be smaller or equal to the maximum.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="value">Value to coerce.</param>
        /// <returns>Adjusted minimum.</returns>
        static object MinimumCoerceCallback(DependencyObject d, object value)
        {
            // Minimum is compared with Maximum's effective value. Equality passes, so Minimum may
            // equal Maximum, which leaves Value a single permitted number.
            if ((double) value > (d as WpfSlider).Maximum)
                return (d as WpfSlider).Maximum;
            return value;
        }

        /// <summary>
        /// Maximum value range of the slider.
        /// </summary>
        [Description("Maximum possible slider value")]
        public double Maximum
        {
            // This mirrors Minimum: MaximumCoerceCallback lifts a candidate below Minimum up to
            // Minimum. With Minimum 0, setting Maximum to -5 makes Maximum read 0.
            get { return (double)this.GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Maximum changed callback.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="e">Event argument.</param>
        static void MaximumChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // If minimum is larger than maximum, compress minimum with it
            if ((double)e.NewValue < (d as WpfSlider).Minimum)
                d.CoerceValue(MinimumProperty);
            // Re-coercing Value after every Maximum change keeps Value inside the new upper bound.
            // With Value 90, lowering Maximum to 80 makes Value read 80; Value's base stays 90, so
            // raising Maximum back to 100 makes it read 90 again.
            d.CoerceValue(ValueProperty);
        }

        /// <summary>
        /// Coerces the maximum to be larger or equal to the mimimum.
        /// </summary>
        /// <param name="d">Dependency object.</param>
        /// <param name="value">Value to coerce.</param>
        /// <returns>Adjusted maximum.</returns>
        static object MaximumCoerceCallback(DependencyObject d, object value)
        {
            // The comparison is strict, so a Maximum equal to Minimum is kept. NaN fails it and is
            // returned unchanged.
            if ((double)value < (d as WpfSlider).Minimum)
                return (d as WpfSlider).Minimum;
            return value;
        }

        /// <summary>
        /// Amount of small change at the slider value.
        /// </summary>
        [Description("Amount of small change at the slider value")]
        public double SmallChange
        {
            // SmallChange and LargeChange default to 1 and 10 and have no callbacks. This class
            // neither checks nor reacts to them, so zero or negative values are stored as given.
            get { return (double)this.GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        /// <summary>
        /// Amount of large change at the slider value.
        /// </summary>
        [Description("Amount of large change at the slider value")]
        public double LargeChange
        {
            // Nothing here ties LargeChange to SmallChange or requires it to be the larger of the
            // two.
            get { return (double)this.GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        /// <summary>
        /// Orientation of the slider.
        /// </summary>
        [Description("Orientation of the slider")]
        public Orientation Orientation
        {
            // Orientation defaults to Horizontal and has no callback here. MeasureOverride does
            // not read it, so the 16 by 16 cap applies in both orientations.
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Indicates whether the focus circle is visible.
        /// </summary>
        [Description("Indicates whether the focus circle is visible")]
        public bool IsFocusVisible
        {
            // Defaults to false. The setter is private, so within this class only the two focus
            // handlers change it, and IsFocusVisibleProperty is how a template trigger or binding
            // can observe it.
            get { return (bool)this.GetValue(IsFocusVisibleProperty); }
            private set { SetValue(IsFocusVisibleProperty, value); }
        }
        
        /// <summary>
        /// Value changed event.
        /// </summary>
        public event Action<WpfSliderValueChanged> ValueChanged
        {
            // The field starts as a do-nothing lambda, and Delegate.Combine keeps that lambda in
            // the invocation list. OnValueChanged can therefore invoke the field without a null
            // check. Subscribing the same handler twice adds it twice, and it then runs twice per
            // change.
            add
            {
                // The loop reads the current list, builds a combined delegate and publishes it
                // with Interlocked.CompareExchange. The swap happens only if the field still holds
                // the list that was read; otherwise the returned value differs from obj and the
                // loop retries with that newer list.
                Action<WpfSliderValueChanged> invocationList = _valueChangedEventHandler;
                Action<WpfSliderValueChanged> obj;

                do
                {
                    obj = invocationList;
                    // Delegates are immutable, so Combine returns a new instance and a list that
                    // another thread may be invoking is never modified in place.
                    var val = (Action<WpfSliderValueChanged>)Delegate.Combine(obj, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref _valueChangedEventHandler, val, obj);
                }
                while (invocationList != obj);
            }
            // Removal mirrors add. Delegate.Remove drops the last occurrence of the handler and
            // returns the list unchanged when the handler is absent. It cannot strip the initial
            // do-nothing lambda, because no subscriber holds that instance, so the field stays
            // non-null.
            remove
            {
                Action<WpfSliderValueChanged> invocationList = _valueChangedEventHandler;
                Action<WpfSliderValueChanged> obj;

                do
                {
                    obj = invocationList;
                    // When the handler is not in the list, CompareExchange still succeeds with an
                    // identical list and the loop ends after one pass.
                    var val = (Action<WpfSliderValueChanged>)Delegate.Remove(obj, value);
                    invocationList = System.Threading.Interlocked.CompareExchange(ref _valueChangedEventHandler, val, obj);
                }
                while (invocationList != obj);
            }
        }

        /// <summary>
        /// Value changed event handler.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event argument.</param>
        void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Builds a WpfSliderValueChanged from this outer control and the inner Slider's new
            // value, then calls each subscriber in list order, starting with the do-nothing
            // lambda. An exception from one subscriber skips the rest and propagates into the
            // Slider's event dispatch. The value comes from the event arguments; this handler
            // neither reads nor writes the control's Value property.
            _valueChangedEventHandler(new WpfSliderValueChanged(this, e.NewValue));
            // Marking the routed ValueChanged as handled keeps ancestors that listen without
            // handledEventsToo from also reacting to the inner change. Outside code then sees the
            // change only through this class's ValueChanged event.
            e.Handled = true;
        }

        /// <summary>
        /// Got keyboard focus event handler.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event argument.</param>
        void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Show focus only when tabbing trough the controls
            if (Keyboard.IsKeyDown(Key.Tab) || Keyboard.IsKeyDown(Key.Left) || Keyboard.IsKeyDown(Key.Right) ||
                Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
                IsFocusVisible = true;
        }

        /// <summary>
        /// Lost keyboard focus event handler.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event argument.</param>
        void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Cleared whichever way focus left, so an indicator shown after keyboard navigation
            // disappears at the next focus loss and returns only when a later keyboard arrival
            // sets it again.
            IsFocusVisible = false;
        }
    }
}
