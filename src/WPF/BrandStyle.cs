/*
 * Exposes the brushes, colors, fonts, sizes, dash patterns, logo image and text stored in the
 * BrandStyle resource dictionary as static read-only fields, so code can use them without looking
 * up keys itself. All of them are filled once, when the class is first touched: the dictionary is
 * loaded through Helpers.LoadDictionary, each field pulls its entry by key through GetResource and
 * casts it, and the color fields are then read off the brushes already loaded. The FormatText
 * overloads build FormattedText objects, defaulting to Calibri and the regular font size.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Selvinex.WPF
{
    /// <summary>
    /// This class gives access to all values used in application dictionary 'BrandStyle.xaml'.
    /// </summary>
    internal static class BrandStyle
    {
        #region Fields

        /// <summary>
        /// Must stay the first field: static initializers run in the order they are written, and
        /// every field below calls GetResource, which reads this one, so placed lower it would
        /// still be null when those run and the first lookup would throw. The dictionary is loaded
        /// once from Resources/BrandStyle.xaml, the name coming from nameof, so renaming the class
        /// also changes the file it looks for.
        /// </summary>
        private static readonly ResourceDictionary resources = Helpers.LoadDictionary(nameof(BrandStyle));
        
        /// <summary>
        /// Each brush is the object the dictionary returns for its key, cast to SolidColorBrush; an
        /// entry of another brush type, such as a gradient, makes the cast throw. Any exception in
        /// these initializers surfaces as a TypeInitializationException on the first use of
        /// BrandStyle, and the class then stays unusable for the rest of the process.
        /// </summary>
        public static readonly SolidColorBrush BRUSH_AZURE                  = (SolidColorBrush) GetResource("brush.azure");
        public static readonly SolidColorBrush BRUSH_AZURE_DARKER_1         = (SolidColorBrush) GetResource("brush.azureDarker1");
        public static readonly SolidColorBrush BRUSH_AZURE_DARKER_2         = (SolidColorBrush) GetResource("brush.azureDarker2");
        public static readonly SolidColorBrush BRUSH_BRIGHT_TEXT            = (SolidColorBrush) GetResource("brush.brightText");
        public static readonly SolidColorBrush BRUSH_CYAN_50                = (SolidColorBrush) GetResource("brush.cyan50");
        public static readonly SolidColorBrush BRUSH_CYAN                   = (SolidColorBrush) GetResource("brush.cyan");
        public static readonly SolidColorBrush BRUSH_CYAN_BRIGHTER_1        = (SolidColorBrush) GetResource("brush.cyanBrighter1");
        public static readonly SolidColorBrush BRUSH_CYAN_BRIGHTER_2        = (SolidColorBrush) GetResource("brush.cyanBrighter2");
        public static readonly SolidColorBrush BRUSH_DARK_BLUE              = (SolidColorBrush) GetResource("brush.darkBlue");
        public static readonly SolidColorBrush BRUSH_DARK_BLUE_BRIGHTER_1   = (SolidColorBrush) GetResource("brush.darkBlueBrighter1");
        public static readonly SolidColorBrush BRUSH_DARK_BLUE_BRIGHTER_2   = (SolidColorBrush) GetResource("brush.darkBlueBrighter2");
        public static readonly SolidColorBrush BRUSH_DARK_BROWN             = (SolidColorBrush) GetResource("brush.darkBrown");
        public static readonly SolidColorBrush BRUSH_DARK_BROWN_BRIGHTER_1  = (SolidColorBrush) GetResource("brush.darkBrownBrighter1");
        public static readonly SolidColorBrush BRUSH_DARK_BROWN_BRIGHTER_2  = (SolidColorBrush) GetResource("brush.darkBrownBrighter2");
        public static readonly SolidColorBrush BRUSH_DARK_GRAY              = (SolidColorBrush) GetResource("brush.darkGray");
        public static readonly SolidColorBrush BRUSH_DARK_GRAY_BRIGHTER_1   = (SolidColorBrush) GetResource("brush.darkGrayBrighter1");
        public static readonly SolidColorBrush BRUSH_DARK_GRAY_BRIGHTER_2   = (SolidColorBrush) GetResource("brush.darkGrayBrighter2");
        public static readonly SolidColorBrush BRUSH_DARK_ORANGE            = (SolidColorBrush) GetResource("brush.darkOrange");
        public static readonly SolidColorBrush BRUSH_DARK_ORANGE_BRIGHTER_1 = (SolidColorBrush) GetResource("brush.darkOrangeBrighter1");
        public static readonly SolidColorBrush BRUSH_DARK_ORANGE_BRIGHTER_2 = (SolidColorBrush) GetResource("brush.darkOrangeBrighter2");
        public static readonly SolidColorBrush BRUSH_DARK_TEXT              = (SolidColorBrush) GetResource("brush.darkText");
        public static readonly SolidColorBrush BRUSH_DEEP_GREEN             = (SolidColorBrush) GetResource("brush.deepGreen");
        public static readonly SolidColorBrush BRUSH_DEEP_GREEN_BRIGHTER_1  = (SolidColorBrush) GetResource("brush.deepGreenBrighter1");
        public static readonly SolidColorBrush BRUSH_DEEP_GREEN_BRIGHTER_2  = (SolidColorBrush) GetResource("brush.deepGreenBrighter2");
        public static readonly SolidColorBrush BRUSH_DEEP_PINK              = (SolidColorBrush) GetResource("brush.deepPink");
        public static readonly SolidColorBrush BRUSH_GOLD                   = (SolidColorBrush) GetResource("brush.gold");
        public static readonly SolidColorBrush BRUSH_GRAY                   = (SolidColorBrush) GetResource("brush.gray");
        public static readonly SolidColorBrush BRUSH_GREEN                  = (SolidColorBrush) GetResource("brush.green");
        public static readonly SolidColorBrush BRUSH_LAVENDER               = (SolidColorBrush) GetResource("brush.lavender");
        public static readonly SolidColorBrush BRUSH_LAVENDER_DARKER_1      = (SolidColorBrush) GetResource("brush.lavenderDarker1");
        public static readonly SolidColorBrush BRUSH_LAVENDER_DARKER_2      = (SolidColorBrush) GetResource("brush.lavenderDarker2");
        public static readonly SolidColorBrush BRUSH_MAROON                 = (SolidColorBrush) GetResource("brush.maroon");
        public static readonly SolidColorBrush BRUSH_MAROON_BRIGHTER_1      = (SolidColorBrush) GetResource("brush.maroonBrighter1");
        public static readonly SolidColorBrush BRUSH_MAROON_BRIGHTER_2      = (SolidColorBrush) GetResource("brush.maroonBrighter2");
        public static readonly SolidColorBrush BRUSH_PURPLE                 = (SolidColorBrush) GetResource("brush.purple");
        public static readonly SolidColorBrush BRUSH_PURPLE_BRIGHTER_1      = (SolidColorBrush) GetResource("brush.purpleBrighter1");
        public static readonly SolidColorBrush BRUSH_PURPLE_BRIGHTER_2      = (SolidColorBrush) GetResource("brush.purpleBrighter2");
        public static readonly SolidColorBrush BRUSH_SCROLL_BAR             = (SolidColorBrush) GetResource("brush.scrollBar");
        public static readonly SolidColorBrush BRUSH_SCROLL_BAR_DARKER_1    = (SolidColorBrush) GetResource("brush.scrollBarDarker1");
        public static readonly SolidColorBrush BRUSH_SCROLL_BAR_DARKER_2    = (SolidColorBrush) GetResource("brush.scrollBarDarker2");

        /// <summary>
        /// The color fields must come after the brush fields, since they read each brush's Color
        /// during the same static initialization; placed before them, they would dereference
        /// brushes that are still null. Color is a struct, so each field holds a copy taken at that
        /// moment and does not follow later changes to the brush.
        /// </summary>
        public static readonly Color COLOR_AZURE                  = BRUSH_AZURE                 .Color;
        public static readonly Color COLOR_AZURE_DARKER_1         = BRUSH_AZURE_DARKER_1        .Color;
        public static readonly Color COLOR_AZURE_DARKER_2         = BRUSH_AZURE_DARKER_2        .Color;
        public static readonly Color COLOR_BRIGHT_TEXT            = BRUSH_BRIGHT_TEXT           .Color;
        public static readonly Color COLOR_CYAN_50                = BRUSH_CYAN_50               .Color;
        public static readonly Color COLOR_CYAN                   = BRUSH_CYAN                  .Color;
        public static readonly Color COLOR_CYAN_BRIGHTER_1        = BRUSH_CYAN_BRIGHTER_1       .Color;
        public static readonly Color COLOR_CYAN_BRIGHTER_2        = BRUSH_CYAN_BRIGHTER_2       .Color;
        public static readonly Color COLOR_DARK_BLUE              = BRUSH_DARK_BLUE             .Color;
        public static readonly Color COLOR_DARK_BLUE_BRIGHTER_1   = BRUSH_DARK_BLUE_BRIGHTER_1  .Color;
        public static readonly Color COLOR_DARK_BLUE_BRIGHTER_2   = BRUSH_DARK_BLUE_BRIGHTER_2  .Color;
        public static readonly Color COLOR_DARK_BROWN             = BRUSH_DARK_BROWN            .Color;
        public static readonly Color COLOR_DARK_BROWN_BRIGHTER_1  = BRUSH_DARK_BROWN_BRIGHTER_1 .Color;
        public static readonly Color COLOR_DARK_BROWN_BRIGHTER_2  = BRUSH_DARK_BROWN_BRIGHTER_2 .Color;
        public static readonly Color COLOR_DARK_GRAY              = BRUSH_DARK_GRAY             .Color;
        public static readonly Color COLOR_DARK_GRAY_BRIGHTER_1   = BRUSH_DARK_GRAY_BRIGHTER_1  .Color;
        public static readonly Color COLOR_DARK_GRAY_BRIGHTER_2   = BRUSH_DARK_GRAY_BRIGHTER_2  .Color;
        public static readonly Color COLOR_DARK_ORANGE            = BRUSH_DARK_ORANGE           .Color;
        public static readonly Color COLOR_DARK_ORANGE_BRIGHTER_1 = BRUSH_DARK_ORANGE_BRIGHTER_1.Color;
        public static readonly Color COLOR_DARK_ORANGE_BRIGHTER_2 = BRUSH_DARK_ORANGE_BRIGHTER_2.Color;
        public static readonly Color COLOR_DARK_TEXT              = BRUSH_DARK_TEXT             .Color;
        public static readonly Color COLOR_DEEP_GREEN             = BRUSH_DEEP_GREEN            .Color;
        public static readonly Color COLOR_DEEP_GREEN_BRIGHTER_1  = BRUSH_DEEP_GREEN_BRIGHTER_1 .Color;
        public static readonly Color COLOR_DEEP_GREEN_BRIGHTER_2  = BRUSH_DEEP_GREEN_BRIGHTER_2 .Color;
        public static readonly Color COLOR_DEEP_PINK              = BRUSH_DEEP_PINK             .Color;
        public static readonly Color COLOR_GOLD                   = BRUSH_GOLD                  .Color;
        public static readonly Color COLOR_GRAY                   = BRUSH_GRAY                  .Color;
        public static readonly Color COLOR_GREEN                  = BRUSH_GREEN                 .Color;
        public static readonly Color COLOR_LAVENDER               = BRUSH_LAVENDER              .Color;
        public static readonly Color COLOR_LAVENDER_DARKER_1      = BRUSH_LAVENDER_DARKER_1     .Color;
        public static readonly Color COLOR_LAVENDER_DARKER_2      = BRUSH_LAVENDER_DARKER_2     .Color;
        public static readonly Color COLOR_MAROON                 = BRUSH_MAROON                .Color;
        public static readonly Color COLOR_MAROON_BRIGHTER_1      = BRUSH_MAROON_BRIGHTER_1     .Color;
        public static readonly Color COLOR_MAROON_BRIGHTER_2      = BRUSH_MAROON_BRIGHTER_2     .Color;
        public static readonly Color COLOR_PURPLE                 = BRUSH_PURPLE                .Color;
        public static readonly Color COLOR_PURPLE_BRIGHTER_1      = BRUSH_PURPLE_BRIGHTER_1     .Color;
        public static readonly Color COLOR_PURPLE_BRIGHTER_2      = BRUSH_PURPLE_BRIGHTER_2     .Color;
        public static readonly Color COLOR_SCROLL_BAR             = BRUSH_SCROLL_BAR            .Color;
        public static readonly Color COLOR_SCROLL_BAR_DARKER_1    = BRUSH_SCROLL_BAR_DARKER_1   .Color;
        public static readonly Color COLOR_SCROLL_BAR_DARKER_2    = BRUSH_SCROLL_BAR_DARKER_2   .Color;

        /// <summary>
        /// Font families are cast straight from the dictionary, so the entries must be FontFamily
        /// objects; the keys are the only link between these fields and the XAML and have to match
        /// it exactly.
        /// </summary>
        public static readonly FontFamily FONT_FAMILY_CALIBRI     = (FontFamily) GetResource("fontFamily.calibri");
        public static readonly FontFamily FONT_FAMILY_FAGO_PRO    = (FontFamily) GetResource("fontFamily.fagoPro");
        public static readonly FontFamily FONT_FAMILY_LUCIDA_CONSOLE = (FontFamily) GetResource("fontFamily.lucidaConsole");
        /// <summary>
        /// Casting object to double is an unboxing, which only succeeds if the dictionary holds a
        /// boxed double; an entry stored as another numeric type or as a string throws
        /// InvalidCastException. FONT_SIZE_REGULAR is also the default size used by FormatText.
        /// </summary>
        public static readonly double     FONT_SIZE_REGULAR       = (double)     GetResource("fontSize.Regular");
        public static readonly double     FONT_SIZE_MEDIUM        = (double)     GetResource("fontSize.medium");
        public static readonly double     FONT_SIZE_LARGE         = (double)     GetResource("fontSize.large");

        /// <summary>
        /// The opacity follows the same unboxing rule, while the two dash arrays must be stored as
        /// DoubleCollection entries.
        /// </summary>
        public static readonly double             INACTIVE_CONTROL_OPACITY  = (double)             GetResource("opacity.inactiveControl");
        public static readonly DoubleCollection   DASH_ARRAY_FOCUS          = (DoubleCollection)   GetResource("dashArray.focus");
        public static readonly DoubleCollection   DASH_ARRAY_PLACEHOLDER    = (DoubleCollection)   GetResource("dashArray.placeholder");
        /// <summary>
        /// The logo is read as an ImageSource, so the entry may be any of its subclasses, such as a
        /// BitmapImage or a DrawingImage; the claim text must be a string entry, and a missing one
        /// throws rather than giving null.
        /// </summary>
        public static readonly ImageSource        IMAGE_LOGO                = (ImageSource)        GetResource("image.logo");
        public static readonly string             STRING_CLAIM              = (string)             GetResource("string.claim");

        #endregion Fields

        // Methods

        #region Private Methods

        private static object GetResource(string key)
        {
            // The ResourceDictionary indexer yields null for an unknown key, and the coalescing
            // throw turns that into a ResourceReferenceKeyNotFoundException instead of letting
            // null reach the casts in the field initializers, where unboxing to double would fail
            // with a NullReferenceException and the reference casts would quietly store null. The
            // exception is created without arguments, so it does not name the key that was
            // missing.
            return resources[key] ?? throw new ResourceReferenceKeyNotFoundException();
        }

        #endregion Private Methods

        #region Convenience Methods - Public Methods

        /// <summary>
        /// Lays the text out with the invariant culture, left-to-right flow and a black brush,
        /// whatever the current UI culture; size is the em size in device-independent units.
        /// Callers that draw the result in another color have to change it on the returned object,
        /// for example through SetForegroundBrush.
        /// </summary>
        public static FormattedText FormatText(string text, Typeface font, double size)
        {
            return new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, font, size, Brushes.Black);
        }
        /// <summary>
        /// Uses FONT_SIZE_REGULAR from the dictionary, so the default size follows the XAML entry
        /// rather than a constant in code.
        /// </summary>
        public static FormattedText FormatText(string text, Typeface font)
        {
            return FormatText(text, font, FONT_SIZE_REGULAR);
        }
        /// <summary>
        /// Chains down both overloads: the text is set in Calibri with normal style, weight and
        /// stretch, then at the regular size, so FormatText("Hi") gives the same result as
        /// FormatText("Hi", that Calibri typeface, FONT_SIZE_REGULAR).
        /// </summary>
        public static FormattedText FormatText(string text)
        {
            return FormatText(text, new Typeface(FONT_FAMILY_CALIBRI, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal));
        }

        #endregion Public Methods
    }
}
