/*
 * Defines a WPF control that carries a text string plus a small, fixed set of formatting choices:
 * color, font family, size and style picked from enums, and wrapping and alignment from the
 * framework's own enums. Each choice is a dependency property registered with a default. The
 * public wrapper properties read and write through GetValue and SetValue, so styles, bindings,
 * animations and local values all act on the registered properties rather than on fields, and no
 * call order is needed. Many inherited Control and FrameworkElement members are redeclared with
 * new and marked so editors and property grids leave them out. These include the raw font and
 * brush properties and a long list of input, focus, drag, stylus, touch and layout events. Each
 * one still forwards to its base member, so run-time behaviour is the same whether the control is
 * reached through this type or through a base-typed reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Selvinex.WPF
{
    #region Enum
    /// <summary>
    /// Display color of a text block
    /// </summary>
    enum WpfTextBlockFontColor
    {
        /// <summary>
        /// Black font color
        /// </summary>
        Black,
        /// <summary>
        /// Blue font color
        /// </summary>
        Blue,
        /// <summary>
        /// Brown font color
        /// </summary>
        Brown,
        /// <summary>
        /// DarkGray font color
        /// </summary>
        DarkGray,
        /// <summary>
        /// Red font color
        /// </summary>
        Red,
        /// <summary>
        /// Gray font color
        /// </summary>
        Gray,
        /// <summary>
        /// Green font color
        /// </summary>
        Green,
        /// <summary>
        /// Magenta font color
        /// </summary>
        Magenta,
        /// <summary>
        /// Yellow font color
        /// </summary>
        Yellow,
        /// <summary>
        /// Gold font color
        /// </summary>
        Gold,
        /// <summary>
        /// White font color
        /// </summary>
        White,
        /// <summary>
        /// Orange font color
        /// </summary>
        Orange,
        /// <summary>
        /// Purple font color
        /// </summary>
        Purple,
        /// <summary>
        /// Pink font color
        /// </summary>
        Pink,
        /// <summary>
        /// Cornflower font color
        /// </summary>
        Cornflower,
        /// <summary>
        /// CadmiumOrange font color
        /// </summary>
        CadmiumOrange,
        /// <summary>
        /// Cyan font color
        /// </summary>
        Cyan,
        /// <summary>
        /// Sienna font color
        /// </summary>
        Sienna,
        /// <summary>
        /// Violet font color
        /// </summary>
        Violet,
        /// <summary>
        /// Olive font color
        /// </summary>
        Olive,
        /// <summary>
        /// Teal font color
        /// </summary>
        Teal
    }

    /// <summary>
    /// Defines which font family is used to display the text block text
    /// </summary>
    enum WpfTextBlockFontFamily
    {
        /// <summary>
        /// Displays the text in the Calibri font family
        /// </summary>
        Calibri,
        /// <summary>
        /// Displays the text in the Consolas font family
        /// </summary>
        Consolas,
        /// <summary>
        /// Displays the text in the Courier New font family
        /// </summary>
        CourierNew,
        /// <summary>
        /// Displays the text in the MV Boli font family
        /// </summary>
        MVBoli,
        /// <summary>
        /// Displays the text in the Times New Roman font family
        /// </summary>
        TimesNewRoman,
        /// <summary>
        /// Displays the text in the Tunga font family
        /// </summary>
        Tunga
    }

    /// <summary>
    /// Defines the font size of the displayed text block text
    /// </summary>
    enum WpfTextBlockFontSize
    {
        /// <summary>
        /// Displays the text in a very small size
        /// </summary>
        VerySmall,
        /// <summary>
        /// Displays the text in a small size
        /// </summary>
        Small,
        /// <summary>
        /// Displays the text in a regular size
        /// </summary>
        Regular,
        /// <summary>
        /// Displays the text in a big size
        /// </summary>
        Big
    }

    /// <summary>
    /// Defines the visual style of the rendered text block text
    /// </summary>
    enum WpfTextBlockFontStyle
    {
        /// <summary>
        /// Displays the text in a regular look
        /// </summary>
        Regular,
        /// <summary>
        /// Displays the text as italic
        /// </summary>
        Italic,
        /// <summary>
        /// Displays the text as bold
        /// </summary>
        Bold
    }
    #endregion Enum

    /// <summary>
    /// Displays a text message within the GUI.
    /// </summary>
    class WpfTextBlock : Control
    {
        #region Dependency Properties
        /// <summary>
        /// Provides the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(WpfTextBlock),
            new PropertyMetadata(typeof(WpfTextBlock).Name)
        );

        /// <summary>
        /// Provides the font color of the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextFontColorProperty = DependencyProperty.Register(
            "TextFontColor",
            typeof(WpfTextBlockFontColor),
            typeof(WpfTextBlock),
            new PropertyMetadata(WpfTextBlockFontColor.Black)
        );

        /// <summary>
        /// Provides the font family of the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextFontFamilyProperty = DependencyProperty.Register(
            "TextFontFamily",
            typeof(WpfTextBlockFontFamily),
            typeof(WpfTextBlock),
            new PropertyMetadata(WpfTextBlockFontFamily.Calibri)
        );

        /// <summary>
        /// Provides the font size of the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextFontSizeProperty = DependencyProperty.Register(
            "TextFontSize",
            typeof(WpfTextBlockFontSize),
            typeof(WpfTextBlock),
            new PropertyMetadata(WpfTextBlockFontSize.Regular)
        );

        /// <summary>
        /// Provides the font style of the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextFontStyleProperty = DependencyProperty.Register(
            "TextFontStyle",
            typeof(WpfTextBlockFontStyle),
            typeof(WpfTextBlock),
            new PropertyMetadata(WpfTextBlockFontStyle.Regular)
        );

        /// <summary>
        /// Provides wrapping of the text to be displayed
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping",
            typeof(TextWrapping),
            typeof(WpfTextBlock),
            new PropertyMetadata(TextWrapping.NoWrap)
        );

        /// <summary>
        /// Provides the horizontal line alignment of the text
        /// </summary>
        public static readonly DependencyProperty LineAlignmentProperty = DependencyProperty.Register(
            "LineAlignment",
            typeof(TextAlignment),
            typeof(WpfTextBlock),
            new PropertyMetadata(TextAlignment.Left)
        );

        /// <summary>
        /// Provides the horizontal text alignment of the text block object
        /// </summary>
        public static readonly DependencyProperty HorizontalTextAlignmentProperty = DependencyProperty.Register(
            "HorizontalTextAlignment",
            typeof(HorizontalAlignment),
            typeof(WpfTextBlock),
            new PropertyMetadata(HorizontalAlignment.Left)
        );

        /// <summary>
        /// Provides the vertical text alignment of the text block object
        /// </summary>
        public static readonly DependencyProperty VerticalTextAlignmentProperty = DependencyProperty.Register(
            "VerticalTextAlignment",
            typeof(VerticalAlignment),
            typeof(WpfTextBlock),
            new PropertyMetadata(VerticalAlignment.Top)
        );
        #endregion Dependency Properties

        #region Properties
        /// <summary>
        /// Gets/Sets the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Displayed text of the control")]
        public string Text
        {
            // Returns the effective value after WPF's precedence rules, so a local value, a style
            // setter or a binding can each supply it. When none does, the registered default
            // applies: typeof(WpfTextBlock).Name. A freshly created control therefore reports
            // "WpfTextBlock" until text is assigned, and ClearValue(TextProperty) brings that
            // string back. A null set explicitly is returned as null, because the property type is
            // string and no coercion or validation callback is registered.
            get { return (string)this.GetValue(TextProperty); }
            // Stores a local value, which outranks style setters and inherited values but not an
            // active animation. SetValue checks the calling thread, so assigning from a thread
            // other than the one that created the control throws InvalidOperationException.
            // Assigning over a OneWay binding replaces that binding, while a TwoWay binding
            // instead passes the new value back to its source.
            set { this.SetValue(TextProperty, value); }
        }
        
        /// <summary>
        /// Gets/Sets the font color of the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Font color of the displayed text")]
        public WpfTextBlockFontColor TextFontColor
        {
            // The unboxing cast cannot fail, because TextFontColorProperty was registered with
            // this enum type and SetValue rejects values of any other type. The default is Black,
            // which is also member 0 of the enum, so the metadata default and
            // default(WpfTextBlockFontColor) agree.
            get { return (WpfTextBlockFontColor)this.GetValue(TextFontColorProperty); }
            // SetValue only checks that the value's type matches the registered type, and no
            // validate callback is registered. Any value of the enum type is therefore stored as
            // given, including a number cast to the enum that has no named member.
            set { this.SetValue(TextFontColorProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the font family of the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Font family of the displayed text")]
        public WpfTextBlockFontFamily TextFontFamily
        {
            // With nothing set, this returns Calibri, member 0 of the enum. The enum only names a
            // choice; this property never reads or writes the inherited FontFamily, which stays a
            // separate dependency property with its own value.
            get { return (WpfTextBlockFontFamily)this.GetValue(TextFontFamilyProperty); }
            // Changing the value raises the dependency property change notification, so bindings
            // and triggers that observe TextFontFamilyProperty see the new choice. Setting the
            // value it already holds raises no change.
            set { this.SetValue(TextFontFamilyProperty, value); }
        }
        
        /// <summary>
        /// Gets/Sets the font size of the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Font size of the displayed text")]
        public WpfTextBlockFontSize TextFontSize
        {
            // The registered default is Regular, the third member with value 2, not the enum's
            // zero value VerySmall. So default(WpfTextBlockFontSize) differs from what a new
            // control reports: code that builds a fresh value with default(...) instead of reading
            // this property gets VerySmall where the control holds Regular.
            get { return (WpfTextBlockFontSize)this.GetValue(TextFontSizeProperty); }
            // Only the four named steps exist here. This property carries no point size, and the
            // inherited numeric FontSize is neither read nor written by it.
            set { this.SetValue(TextFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the font style of the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Font style of the displayed text")]
        public WpfTextBlockFontStyle TextFontStyle
        {
            // Regular, value 0, is the default. Italic and Bold are separate members of one enum,
            // so a single value cannot express bold and italic at the same time.
            get { return (WpfTextBlockFontStyle)this.GetValue(TextFontStyleProperty); }
            // A style setter or trigger aimed at TextFontStyleProperty loses to a value set here,
            // because a local value ranks above style values. ClearValue(TextFontStyleProperty)
            // removes the local value and lets the style apply again.
            set { this.SetValue(TextFontStyleProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the wrapping of the text to be displayed
        /// </summary>
        [System.ComponentModel.Description("Specifies whether the displayed text can wrap within the control")]
        public TextWrapping TextWrapping
        {
            // The property is named after its own type, System.Windows.TextWrapping. In a type
            // position, such as this cast or TextWrapping.NoWrap in the registration, C# resolves
            // the name to the enum, not to the property. The default NoWrap means lines are not
            // broken.
            get { return (TextWrapping)this.GetValue(TextWrappingProperty); }
            // Wrap and WrapWithOverflow are the other members of the framework enum. Any of the
            // three is accepted, as no validation is registered for this property.
            set { this.SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the horizontal line alignment of the text
        /// </summary>
        [System.ComponentModel.Description("Specifies how the displayed text lines are horizontally aligned within the control")]
        public TextAlignment LineAlignment
        {
            // TextAlignment governs how each line sits within the text area, while
            // HorizontalTextAlignment positions the block as a whole. The two are separate
            // dependency properties, and both default to Left.
            get { return (TextAlignment)this.GetValue(LineAlignmentProperty); }
            // TextAlignment also offers Right, Center and Justify; whichever is assigned is stored
            // as given and returned by the getter until cleared or replaced.
            set { this.SetValue(LineAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the horizontal text alignment of the text block object
        /// </summary>
        [System.ComponentModel.Description("Specifies how the displayed text block is horizontally aligned within the control")]
        public HorizontalAlignment HorizontalTextAlignment
        {
            // This is its own dependency property, distinct from the inherited HorizontalAlignment
            // and HorizontalContentAlignment; setting it changes neither of those, and they do not
            // change it. Default Left.
            get { return (HorizontalAlignment)this.GetValue(HorizontalTextAlignmentProperty); }
            // Stretch is a valid HorizontalAlignment value as well and is stored like the others;
            // no coercion narrows the allowed set.
            set { this.SetValue(HorizontalTextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the vertical text alignment of the text block object
        /// </summary>
        [System.ComponentModel.Description("Specifies how the displayed text block is vertically aligned within the control")]
        public VerticalAlignment VerticalTextAlignment
        {
            // Defaults to Top. Like its horizontal counterpart, it is independent of the inherited
            // VerticalAlignment and VerticalContentAlignment.
            get { return (VerticalAlignment)this.GetValue(VerticalTextAlignmentProperty); }
            // The assignment becomes the local value, and the getter returns it until it is
            // cleared or replaced, even if a style sets the same property.
            set { this.SetValue(VerticalTextAlignmentProperty, value); }
        }
        #endregion Properties

        #region Invisible Properties
        /// <summary>
        /// From here on, inherited members are redeclared with new and forwarded to base, so what
        /// they do is unchanged. Browsable(false) keeps each one out of property grids, and
        /// EditorBrowsable(Never) asks code editors to leave it out of completion lists. Because
        /// new hides rather than overrides, code holding this control as a Control or
        /// FrameworkElement reaches the base member directly, with the same result. AllowDrop must
        /// be true for the element to act as a drop target for the drag events further down.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool AllowDrop 
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        /// <summary>
        /// The forwarding setter writes Control.BackgroundProperty itself, so styles and bindings
        /// that target that property keep working even though the member is not listed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Brush Background 
        {
            get { return base.Background; }
            set { base.Background = value; }
        }

        /// <summary>
        /// BindingGroup is inherited down the element tree, so a group set here also applies to
        /// bindings on child elements that set none of their own.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new BindingGroup BindingGroup 
        {
            get { return base.BindingGroup; }
            set { base.BindingGroup = value; }
        }

        /// <summary>
        /// Still a Control dependency property. Styles that target Control.BorderBrushProperty set
        /// the same value this getter returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Brush BorderBrush 
        {
            get { return base.BorderBrush; }
            set { base.BorderBrush = value; }
        }

        /// <summary>
        /// Thickness values are left, top, right and bottom. For example, new Thickness(1) gives 1
        /// on all four sides, and new Thickness(1, 2, 3, 4) gives left 1, top 2, right 3, bottom 4.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Thickness BorderThickness 
        {
            get { return base.BorderThickness; }
            set { base.BorderThickness = value; }
        }

        /// <summary>
        /// A null Clip, the default, means no geometry clipping. A geometry limits drawing to its
        /// area, given in this element's own coordinates.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Geometry Clip 
        {
            get { return base.Clip; }
            set { base.Clip = value; }
        }

        /// <summary>
        /// Defaults to false, so content may draw outside the element's bounds. When true, drawing
        /// is clipped to the bounds, and any Clip geometry set above is applied as well.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool ClipToBounds 
        {
            get { return base.ClipToBounds; }
            set { base.ClipToBounds = value; }
        }

        /// <summary>
        /// Has only a getter, as on the base: callers add CommandBinding entries to the returned
        /// collection rather than replacing it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new CommandBindingCollection CommandBindings 
        {
            get { return base.CommandBindings; }
        }

        /// <summary>
        /// A menu set here still opens through the base implementation. The ContextMenuOpening and
        /// ContextMenuClosing events further down are raised around it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new ContextMenu ContextMenu 
        {
            get { return base.ContextMenu; }
            set { base.ContextMenu = value; }
        }

        /// <summary>
        /// The pointer shape shown while the mouse is over this element. Whether it also overrides
        /// cursors set on children depends on ForceCursor below.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Cursor Cursor 
        {
            get { return base.Cursor; }
            set { base.Cursor = value; }
        }

        /// <summary>
        /// DataContext flows down the element tree. A value set here becomes the default source for
        /// bindings on this element and its descendants that name no other source.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new object DataContext 
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        /// <summary>
        /// This member is why System.Windows.Media.Effects is imported. A non-null Effect is
        /// applied when the element is rendered, and null, the default, applies none.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Effect Effect 
        {
            get { return base.Effect; }
            set { base.Effect = value; }
        }

        /// <summary>
        /// FlowDirection is inherited; RightToLeft mirrors the horizontal layout of this element
        /// and its children.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new FlowDirection FlowDirection 
        {
            get { return base.FlowDirection; }
            set { base.FlowDirection = value; }
        }

        /// <summary>
        /// Control changes the default of Focusable to true, so this control can take keyboard
        /// focus unless the value is set to false.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool Focusable 
        {
            get { return base.Focusable; }
            set { base.Focusable = value; }
        }

        /// <summary>
        /// Style used for the indicator drawn when keyboard focus arrives by keyboard navigation;
        /// null draws no indicator.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Style FocusVisualStyle 
        {
            get { return base.FocusVisualStyle; }
            set { base.FocusVisualStyle = value; }
        }

        /// <summary>
        /// The inherited font properties here and below are independent of TextFontFamily,
        /// TextFontSize and TextFontStyle. Nothing in this class copies a value from one set to the
        /// other.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new FontFamily FontFamily 
        {
            get { return base.FontFamily; }
            set { base.FontFamily = value; }
        }

        /// <summary>
        /// A double in device-independent units of one ninety-sixth of an inch, so 12 means twelve
        /// such units. Unlike TextFontSize, it has no fixed set of steps.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double FontSize 
        {
            get { return base.FontSize; }
            set { base.FontSize = value; }
        }

        /// <summary>
        /// FontStretch is inherited down the tree like the other font properties and is forwarded
        /// unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new FontStretch FontStretch 
        {
            get { return base.FontStretch; }
            set { base.FontStretch = value; }
        }

        /// <summary>
        /// This is the framework FontStyle struct, not WpfTextBlockFontStyle. It has Normal, Italic
        /// and Oblique but no bold, because weight belongs to FontWeight.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new FontStyle FontStyle 
        {
            get { return base.FontStyle; }
            set { base.FontStyle = value; }
        }

        /// <summary>
        /// Weights such as FontWeights.Bold live here, whereas WpfTextBlockFontStyle puts bold in
        /// the same enum as italic.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new FontWeight FontWeight 
        {
            get { return base.FontWeight; }
            set { base.FontWeight = value; }
        }

        /// <summary>
        /// When true, this element's Cursor is shown even over children that set their own cursor.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool ForceCursor 
        {
            get { return base.ForceCursor; }
            set { base.ForceCursor = value; }
        }

        /// <summary>
        /// Foreground is inherited down the tree and takes any Brush, unlike TextFontColor, which
        /// picks from a fixed list of named colors.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Brush Foreground 
        {
            get { return base.Foreground; }
            set { base.Foreground = value; }
        }

        /// <summary>
        /// A separate property from HorizontalTextAlignment; assigning either leaves the other as
        /// it was.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new HorizontalAlignment HorizontalContentAlignment 
        {
            get { return base.HorizontalContentAlignment; }
            set { base.HorizontalContentAlignment = value; }
        }

        /// <summary>
        /// When false, mouse and stylus hit testing pass through this element, so the mouse events
        /// further down are not raised on it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool IsHitTestVisible 
        {
            get { return base.IsHitTestVisible; }
            set { base.IsHitTestVisible = value; }
        }

        /// <summary>
        /// Defaults to false. The Manipulation events further down are only raised after it is set
        /// to true.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool IsManipulationEnabled 
        {
            get { return base.IsManipulationEnabled; }
            set { base.IsManipulationEnabled = value; }
        }

        /// <summary>
        /// Control changes the default of IsTabStop to true, so Tab navigation stops on this
        /// control unless the value is cleared.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool IsTabStop 
        {
            get { return base.IsTabStop; }
            set { base.IsTabStop = value; }
        }

        /// <summary>
        /// Applied before layout, so a 90-degree rotation here swaps the width and height the
        /// element asks for. RenderTransform below is applied after layout and leaves the layout
        /// slot as it was.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Transform LayoutTransform 
        {
            get { return base.LayoutTransform; }
            set { base.LayoutTransform = value; }
        }

        /// <summary>
        /// MaxHeight and MaxWidth default to positive infinity, and MinHeight and MinWidth default
        /// to 0. Layout keeps the size between them, and if a minimum exceeds the matching maximum,
        /// the minimum wins.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double MaxHeight 
        {
            get { return base.MaxHeight; }
            set { base.MaxHeight = value; }
        }

        /// <summary>
        /// Like MaxHeight, this limits what layout gives the element, not what the element asks
        /// for.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double MaxWidth 
        {
            get { return base.MaxWidth; }
            set { base.MaxWidth = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double MinHeight 
        {
            get { return base.MinHeight; }
            set { base.MinHeight = value; }
        }

        /// <summary>
        /// A MinWidth larger than the available space still reserves that width, so the element can
        /// be clipped by its parent.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double MinWidth 
        {
            get { return base.MinWidth; }
            set { base.MinWidth = value; }
        }

        /// <summary>
        /// The default of 1.0 is fully opaque and 0.0 is fully transparent. An element at 0.0 still
        /// takes layout space and, unless IsHitTestVisible is false, still receives mouse input.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new double Opacity 
        {
            get { return base.Opacity; }
            set { base.Opacity = value; }
        }

        /// <summary>
        /// The brush's alpha channel controls per-pixel transparency of the element; null, the
        /// default, applies no mask.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Brush OpacityMask 
        {
            get { return base.OpacityMask; }
            set { base.OpacityMask = value; }
        }

        /// <summary>
        /// When true, the theme's default style is not applied, so the control shows only what its
        /// own Style and Template provide.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool OverridesDefaultStyle 
        {
            get { return base.OverridesDefaultStyle; }
            set { base.OverridesDefaultStyle = value; }
        }

        /// <summary>
        /// Padding is a Thickness like BorderThickness, read as left, top, right and bottom.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Thickness Padding 
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Applied after layout, so it moves or rotates what is drawn without changing the space
        /// the element occupies.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Transform RenderTransform 
        {
            get { return base.RenderTransform; }
            set { base.RenderTransform = value; }
        }

        /// <summary>
        /// Given in units relative to the element's rendered size. The default (0, 0) is the top
        /// left corner and (0.5, 0.5) is the center, so a rotation with origin (0.5, 0.5) spins
        /// around the middle.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Point RenderTransformOrigin 
        {
            get { return base.RenderTransformOrigin; }
            set { base.RenderTransformOrigin = value; }
        }

        /// <summary>
        /// When true, rendering aligns edges to device pixels, which can keep thin lines crisp; the
        /// value is inherited by children.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool SnapsToDevicePixels 
        {
            get { return base.SnapsToDevicePixels; }
            set { base.SnapsToDevicePixels = value; }
        }

        /// <summary>
        /// Assigning a Style still goes to the base property. A Style whose setters target the
        /// TextFont properties is outranked by any local value set through their wrappers.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new Style Style 
        {
            get { return base.Style; }
            set { base.Style = value; }
        }

        /// <summary>
        /// Defaults to int.MaxValue, so elements with lower values come first in Tab order within
        /// their navigation scope.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new int TabIndex 
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        /// <summary>
        /// Holds any object for the caller's own use; the framework does not interpret it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new object Tag 
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }

        /// <summary>
        /// A template assigned here replaces the control's visual tree; the dependency properties
        /// above keep their values either way.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new ControlTemplate Template 
        {
            get { return base.Template; }
            set { base.Template = value; }
        }

        /// <summary>
        /// An identifier string for localization tooling; leaving it unset has no effect on layout
        /// or input.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new string Uid 
        {
            get { return base.Uid; }
            set { base.Uid = value; }
        }

        /// <summary>
        /// When true, layout sizes and positions are rounded to whole pixels. The setting is
        /// inherited, so children follow it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new bool UseLayoutRounding 
        {
            get { return base.UseLayoutRounding; }
            set { base.UseLayoutRounding = value; }
        }

        /// <summary>
        /// A separate property from VerticalTextAlignment; changing one does not move the other.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new VerticalAlignment VerticalContentAlignment 
        {
            get { return base.VerticalContentAlignment; }
            set { base.VerticalContentAlignment = value; }
        }

        /// <summary>
        /// Each event below forwards add and remove to the inherited event. A handler attached here
        /// and detached through a base-typed reference, or the reverse, is therefore one and the
        /// same subscription.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event ContextMenuEventHandler ContextMenuClosing 
        {
            // For routed events, the inherited add accessor registers the handler on the event's
            // routed identifier. Removing a handler that was never added does nothing.
            add { base.ContextMenuClosing += value; }
            remove { base.ContextMenuClosing -= value; }
        }

        /// <summary>
        /// A handler can mark the arguments handled to stop the menu set on ContextMenu from
        /// opening.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event ContextMenuEventHandler ContextMenuOpening 
        {
            add { base.ContextMenuOpening += value; }
            remove { base.ContextMenuOpening -= value; }
        }

        /// <summary>
        /// A plain CLR event, not a routed one. It is raised when the effective DataContext
        /// changes, including when a parent's value flows down.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler DataContextChanged 
        {
            add { base.DataContextChanged += value; }
            remove { base.DataContextChanged -= value; }
        }

        /// <summary>
        /// The drag-target events here and below are only raised when AllowDrop is true on this
        /// element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler DragEnter 
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler DragLeave 
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler DragOver 
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }

        /// <summary>
        /// Drop is the bubbling partner of PreviewDrop. Marking PreviewDrop handled keeps ordinary
        /// Drop handlers from running.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler Drop 
        {
            add { base.Drop += value; }
            remove { base.Drop -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler FocusableChanged 
        {
            add { base.FocusableChanged += value; }
            remove { base.FocusableChanged -= value; }
        }

        /// <summary>
        /// Raised on the drag source, not the target, while a drag started from this element is in
        /// progress.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event GiveFeedbackEventHandler GiveFeedback 
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }

        /// <summary>
        /// Bubbles up from the element that got logical focus, so it also fires when focus moves
        /// into a child.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event RoutedEventHandler GotFocus 
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }

        /// <summary>
        /// Concerns keyboard focus specifically and bubbles like GotFocus; its arguments give both
        /// the old and the new focused element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyboardFocusChangedEventHandler GotKeyboardFocus 
        {
            add { base.GotKeyboardFocus += value; }
            remove { base.GotKeyboardFocus -= value; }
        }

        /// <summary>
        /// Raised when this element captures the mouse, after which mouse events keep arriving here
        /// even while the pointer is outside it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler GotMouseCapture 
        {
            add { base.GotMouseCapture += value; }
            remove { base.GotMouseCapture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler GotStylusCapture 
        {
            add { base.GotStylusCapture += value; }
            remove { base.GotStylusCapture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> GotTouchCapture 
        {
            add { base.GotTouchCapture += value; }
            remove { base.GotTouchCapture -= value; }
        }

        /// <summary>
        /// A CLR event raised once, when initialization of the element completes; for elements
        /// created from markup, that is after their properties are set.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler Initialized 
        {
            add { base.Initialized += value; }
            remove { base.Initialized -= value; }
        }

        /// <summary>
        /// Reports changes to the effective IsEnabled, which also turns false when an ancestor is
        /// disabled.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsEnabledChanged 
        {
            add { base.IsEnabledChanged += value; }
            remove { base.IsEnabledChanged -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsHitTestVisibleChanged 
        {
            add { base.IsHitTestVisibleChanged += value; }
            remove { base.IsHitTestVisibleChanged -= value; }
        }

        /// <summary>
        /// Concerns this element alone. IsKeyboardFocusWithinChanged below also covers focus held
        /// by any descendant.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusedChanged 
        {
            add { base.IsKeyboardFocusedChanged += value; }
            remove { base.IsKeyboardFocusedChanged -= value; }
        }

        /// <summary>
        /// Fires when focus enters or leaves the subtree as a whole, not when it moves between two
        /// descendants.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsKeyboardFocusWithinChanged 
        {
            add { base.IsKeyboardFocusWithinChanged += value; }
            remove { base.IsKeyboardFocusWithinChanged -= value; }
        }

        /// <summary>
        /// Raised after any layout pass on the dispatcher, not only passes that change this
        /// element, and its sender argument is null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler LayoutUpdated 
        {
            add { base.LayoutUpdated += value; }
            remove { base.LayoutUpdated -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseCaptureWithinChanged 
        {
            add { base.IsMouseCaptureWithinChanged += value; }
            remove { base.IsMouseCaptureWithinChanged -= value; }
        }

        /// <summary>
        /// IsMouseCapturedChanged tracks capture by this element itself, while
        /// IsMouseCaptureWithinChanged above also counts capture by descendants.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseCapturedChanged 
        {
            add { base.IsMouseCapturedChanged += value; }
            remove { base.IsMouseCapturedChanged -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsMouseDirectlyOverChanged 
        {
            add { base.IsMouseDirectlyOverChanged += value; }
            remove { base.IsMouseDirectlyOverChanged -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusCapturedChanged 
        {
            add { base.IsStylusCapturedChanged += value; }
            remove { base.IsStylusCapturedChanged -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusCaptureWithinChanged 
        {
            add { base.IsStylusCaptureWithinChanged += value; }
            remove { base.IsStylusCaptureWithinChanged -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsStylusDirectlyOverChanged 
        {
            add { base.IsStylusDirectlyOverChanged += value; }
            remove { base.IsStylusDirectlyOverChanged -= value; }
        }

        /// <summary>
        /// IsVisible is false when this element or any ancestor is collapsed or hidden, or when the
        /// element is not in a displayed tree.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DependencyPropertyChangedEventHandler IsVisibleChanged 
        {
            add { base.IsVisibleChanged += value; }
            remove { base.IsVisibleChanged -= value; }
        }

        /// <summary>
        /// Only raised while this element or one of its descendants has keyboard focus.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyEventHandler KeyDown 
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyEventHandler KeyUp 
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }

        /// <summary>
        /// Raised when the element becomes part of a loaded tree. It can fire again after Unloaded
        /// if the element is removed and added back.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event RoutedEventHandler Loaded 
        {
            add { base.Loaded += value; }
            remove { base.Loaded -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event RoutedEventHandler LostFocus 
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }

        /// <summary>
        /// Paired with GotKeyboardFocus; the arguments name the element receiving focus.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyboardFocusChangedEventHandler LostKeyboardFocus 
        {
            add { base.LostKeyboardFocus += value; }
            remove { base.LostKeyboardFocus -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler LostMouseCapture 
        {
            add { base.LostMouseCapture += value; }
            remove { base.LostMouseCapture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler LostStylusCapture 
        {
            add { base.LostStylusCapture += value; }
            remove { base.LostStylusCapture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> LostTouchCapture 
        {
            add { base.LostTouchCapture += value; }
            remove { base.LostTouchCapture -= value; }
        }

        /// <summary>
        /// These manipulation events need IsManipulationEnabled set to true before any of them is
        /// raised.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationBoundaryFeedbackEventArgs> ManipulationBoundaryFeedback 
        {
            add { base.ManipulationBoundaryFeedback += value; }
            remove { base.ManipulationBoundaryFeedback -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted 
        {
            add { base.ManipulationCompleted += value; }
            remove { base.ManipulationCompleted -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta 
        {
            add { base.ManipulationDelta += value; }
            remove { base.ManipulationDelta -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationInertiaStartingEventArgs> ManipulationInertiaStarting 
        {
            add { base.ManipulationInertiaStarting += value; }
            remove { base.ManipulationInertiaStarting -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationStartedEventArgs> ManipulationStarted 
        {
            add { base.ManipulationStarted += value; }
            remove { base.ManipulationStarted -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<ManipulationStartingEventArgs> ManipulationStarting 
        {
            add { base.ManipulationStarting += value; }
            remove { base.ManipulationStarting -= value; }
        }

        /// <summary>
        /// Declared on Control as a direct event. The second press of a double click also raises
        /// MouseDown, with a ClickCount of 2.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseDoubleClick 
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }

        /// <summary>
        /// Bubbles from the element under the pointer, so a press on a child also reaches handlers
        /// here unless the child marks it handled.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseDown 
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }

        /// <summary>
        /// A direct event raised on this element only, not bubbled up from children.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler MouseEnter 
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler MouseLeave 
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }

        /// <summary>
        /// A direct event raised from the bubbling MouseDown when the left button is pressed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseLeftButtonDown 
        {
            add { base.MouseLeftButtonDown += value; }
            remove { base.MouseLeftButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseLeftButtonUp 
        {
            add { base.MouseLeftButtonUp += value; }
            remove { base.MouseLeftButtonUp -= value; }
        }

        /// <summary>
        /// Raised on each pointer movement over the element, or anywhere while it holds mouse
        /// capture.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler MouseMove 
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseRightButtonDown 
        {
            add { base.MouseRightButtonDown += value; }
            remove { base.MouseRightButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseRightButtonUp 
        {
            add { base.MouseRightButtonUp += value; }
            remove { base.MouseRightButtonUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler MouseUp 
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }

        /// <summary>
        /// Delta is positive when the wheel turns away from the user; one notch usually reports
        /// 120.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseWheelEventHandler MouseWheel 
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }

        /// <summary>
        /// Preview events tunnel from the root toward the element before the matching bubbling
        /// event. Marking one handled stops ordinary handlers of its partner.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler PreviewDragEnter 
        {
            add { base.PreviewDragEnter += value; }
            remove { base.PreviewDragEnter -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler PreviewDragLeave 
        {
            add { base.PreviewDragLeave += value; }
            remove { base.PreviewDragLeave -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler PreviewDragOver 
        {
            add { base.PreviewDragOver += value; }
            remove { base.PreviewDragOver -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event DragEventHandler PreviewDrop 
        {
            add { base.PreviewDrop += value; }
            remove { base.PreviewDrop -= value; }
        }

        /// <summary>
        /// The tunneling partner of GiveFeedback, raised on the drag source first.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event GiveFeedbackEventHandler PreviewGiveFeedback 
        {
            add { base.PreviewGiveFeedback += value; }
            remove { base.PreviewGiveFeedback -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyboardFocusChangedEventHandler PreviewGotKeyboardFocus 
        {
            add { base.PreviewGotKeyboardFocus += value; }
            remove { base.PreviewGotKeyboardFocus -= value; }
        }

        /// <summary>
        /// Tunnels before KeyDown, so a handler here sees the key first and can mark it handled to
        /// keep it from KeyDown handlers.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyEventHandler PreviewKeyDown 
        {
            add { base.PreviewKeyDown += value; }
            remove { base.PreviewKeyDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyEventHandler PreviewKeyUp 
        {
            add { base.PreviewKeyUp += value; }
            remove { base.PreviewKeyUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event KeyboardFocusChangedEventHandler PreviewLostKeyboardFocus 
        {
            add { base.PreviewLostKeyboardFocus += value; }
            remove { base.PreviewLostKeyboardFocus -= value; }
        }

        /// <summary>
        /// The tunneling form of MouseDoubleClick that Control also declares; it is raised before
        /// the direct event.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseDoubleClick 
        {
            add { base.PreviewMouseDoubleClick += value; }
            remove { base.PreviewMouseDoubleClick -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseDown 
        {
            add { base.PreviewMouseDown += value; }
            remove { base.PreviewMouseDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseLeftButtonDown 
        {
            add { base.PreviewMouseLeftButtonDown += value; }
            remove { base.PreviewMouseLeftButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseLeftButtonUp 
        {
            add { base.PreviewMouseLeftButtonUp += value; }
            remove { base.PreviewMouseLeftButtonUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseEventHandler PreviewMouseMove 
        {
            add { base.PreviewMouseMove += value; }
            remove { base.PreviewMouseMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseRightButtonDown 
        {
            add { base.PreviewMouseRightButtonDown += value; }
            remove { base.PreviewMouseRightButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseRightButtonUp 
        {
            add { base.PreviewMouseRightButtonUp += value; }
            remove { base.PreviewMouseRightButtonUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseButtonEventHandler PreviewMouseUp 
        {
            add { base.PreviewMouseUp += value; }
            remove { base.PreviewMouseUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event MouseWheelEventHandler PreviewMouseWheel 
        {
            add { base.PreviewMouseWheel += value; }
            remove { base.PreviewMouseWheel -= value; }
        }

        /// <summary>
        /// Tunnels before QueryContinueDrag on the drag source, with the same arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event QueryContinueDragEventHandler PreviewQueryContinueDrag 
        {
            add { base.PreviewQueryContinueDrag += value; }
            remove { base.PreviewQueryContinueDrag -= value; }
        }

        /// <summary>
        /// Stylus events come in tunneling and bubbling pairs like the mouse events, and carry the
        /// stylus device in their arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusButtonEventHandler PreviewStylusButtonDown 
        {
            add { base.PreviewStylusButtonDown += value; }
            remove { base.PreviewStylusButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusButtonEventHandler PreviewStylusButtonUp 
        {
            add { base.PreviewStylusButtonUp += value; }
            remove { base.PreviewStylusButtonUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusDownEventHandler PreviewStylusDown 
        {
            add { base.PreviewStylusDown += value; }
            remove { base.PreviewStylusDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler PreviewStylusInAirMove 
        {
            add { base.PreviewStylusInAirMove += value; }
            remove { base.PreviewStylusInAirMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler PreviewStylusInRange 
        {
            add { base.PreviewStylusInRange += value; }
            remove { base.PreviewStylusInRange -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler PreviewStylusMove 
        {
            add { base.PreviewStylusMove += value; }
            remove { base.PreviewStylusMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler PreviewStylusOutOfRange 
        {
            add { base.PreviewStylusOutOfRange += value; }
            remove { base.PreviewStylusOutOfRange -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusSystemGestureEventHandler PreviewStylusSystemGesture 
        {
            add { base.PreviewStylusSystemGesture += value; }
            remove { base.PreviewStylusSystemGesture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler PreviewStylusUp 
        {
            add { base.PreviewStylusUp += value; }
            remove { base.PreviewStylusUp -= value; }
        }

        /// <summary>
        /// Carries composed text rather than key codes, so it also sees characters produced by
        /// input methods.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event TextCompositionEventHandler PreviewTextInput 
        {
            add { base.PreviewTextInput += value; }
            remove { base.PreviewTextInput -= value; }
        }

        /// <summary>
        /// The touch preview events tunnel before TouchDown, TouchMove and TouchUp further down.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchDown 
        {
            add { base.PreviewTouchDown += value; }
            remove { base.PreviewTouchDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchMove 
        {
            add { base.PreviewTouchMove += value; }
            remove { base.PreviewTouchMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> PreviewTouchUp 
        {
            add { base.PreviewTouchUp += value; }
            remove { base.PreviewTouchUp -= value; }
        }

        /// <summary>
        /// Handlers on the drag source set the action to continue, drop or cancel the drag, usually
        /// based on Escape or the mouse button state.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event QueryContinueDragEventHandler QueryContinueDrag 
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }

        /// <summary>
        /// A handler can set the cursor on the arguments and mark them handled to choose the
        /// pointer shown over this element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event QueryCursorEventHandler QueryCursor 
        {
            add { base.QueryCursor += value; }
            remove { base.QueryCursor -= value; }
        }

        /// <summary>
        /// Raised when this element or a child asks to be scrolled into view; an enclosing
        /// ScrollViewer normally handles it.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event RequestBringIntoViewEventHandler RequestBringIntoView 
        {
            add { base.RequestBringIntoView += value; }
            remove { base.RequestBringIntoView -= value; }
        }

        /// <summary>
        /// Raised after layout when ActualWidth or ActualHeight changes. The arguments carry both
        /// the previous and the new size.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event SizeChangedEventHandler SizeChanged 
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        /// <summary>
        /// Only raised for bindings with NotifyOnSourceUpdated set to true, after a value has been
        /// written back to the binding source.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<DataTransferEventArgs> SourceUpdated 
        {
            add { base.SourceUpdated += value; }
            remove { base.SourceUpdated -= value; }
        }

        /// <summary>
        /// Raised when a button on the stylus barrel is pressed while the stylus is over this
        /// element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusButtonEventHandler StylusButtonDown 
        {
            add { base.StylusButtonDown += value; }
            remove { base.StylusButtonDown -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusButtonEventHandler StylusButtonUp 
        {
            add { base.StylusButtonUp += value; }
            remove { base.StylusButtonUp -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusDownEventHandler StylusDown 
        {
            add { base.StylusDown += value; }
            remove { base.StylusDown -= value; }
        }

        /// <summary>
        /// StylusEnter and StylusLeave are raised on this element only, like MouseEnter and
        /// MouseLeave.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusEnter 
        {
            add { base.StylusEnter += value; }
            remove { base.StylusEnter -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusInAirMove 
        {
            add { base.StylusInAirMove += value; }
            remove { base.StylusInAirMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusInRange 
        {
            add { base.StylusInRange += value; }
            remove { base.StylusInRange -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusLeave 
        {
            add { base.StylusLeave += value; }
            remove { base.StylusLeave -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusMove 
        {
            add { base.StylusMove += value; }
            remove { base.StylusMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusOutOfRange 
        {
            add { base.StylusOutOfRange += value; }
            remove { base.StylusOutOfRange -= value; }
        }

        /// <summary>
        /// Reports recognised gestures such as a tap or a drag; the arguments name which gesture
        /// occurred.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusSystemGestureEventHandler StylusSystemGesture 
        {
            add { base.StylusSystemGesture += value; }
            remove { base.StylusSystemGesture -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event StylusEventHandler StylusUp 
        {
            add { base.StylusUp += value; }
            remove { base.StylusUp -= value; }
        }

        /// <summary>
        /// The counterpart of SourceUpdated. It is raised when NotifyOnTargetUpdated is true and a
        /// binding pushes a value into a property of this element.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<DataTransferEventArgs> TargetUpdated 
        {
            add { base.TargetUpdated += value; }
            remove { base.TargetUpdated -= value; }
        }

        /// <summary>
        /// The bubbling partner of PreviewTextInput; it reaches this element only while keyboard
        /// focus is on it or a descendant.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event TextCompositionEventHandler TextInput 
        {
            add { base.TextInput += value; }
            remove { base.TextInput -= value; }
        }

        /// <summary>
        /// Raised only for a ToolTip set on this element, when that tip is about to close.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event ToolTipEventHandler ToolTipClosing 
        {
            add { base.ToolTipClosing += value; }
            remove { base.ToolTipClosing -= value; }
        }

        /// <summary>
        /// Raised before a ToolTip set on this element is shown; marking it handled keeps the tip
        /// from appearing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event ToolTipEventHandler ToolTipOpening 
        {
            add { base.ToolTipOpening += value; }
            remove { base.ToolTipOpening -= value; }
        }

        /// <summary>
        /// Touch events are raised per contact, so two fingers produce two TouchDown events, each
        /// with its own TouchDevice in the arguments.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchDown 
        {
            add { base.TouchDown += value; }
            remove { base.TouchDown -= value; }
        }

        /// <summary>
        /// Raised when a touch contact moves onto this element; TouchLeave below marks the contact
        /// moving off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchEnter 
        {
            add { base.TouchEnter += value; }
            remove { base.TouchEnter -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchLeave 
        {
            add { base.TouchLeave += value; }
            remove { base.TouchLeave -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchMove 
        {
            add { base.TouchMove += value; }
            remove { base.TouchMove -= value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event EventHandler<TouchEventArgs> TouchUp 
        {
            add { base.TouchUp += value; }
            remove { base.TouchUp -= value; }
        }

        /// <summary>
        /// Raised when the element is removed from a loaded tree. A later re-add raises Loaded
        /// again, so handlers that release resources here may need to acquire them again in Loaded.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new event RoutedEventHandler Unloaded 
        {
            add { base.Unloaded += value; }
            remove { base.Unloaded -= value; }
        }
        #endregion Invisible Properties
    }
}
