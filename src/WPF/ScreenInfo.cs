/*
 * Exposes monitor geometry to WPF code by wrapping Windows Forms screen objects, which are found
 * from a window, a point or the full monitor list. The private constructor keeps every instance
 * built by one of the static factories, and Bounds reports the wrapped screen's rectangle as a WPF
 * Rect.
 */
namespace Selvinex.WPF
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Controls;
    using System.Drawing.Imaging;
    using System.Windows.Threading;
    using System.Windows.Media;
    using Forms = System.Windows.Forms;

    class ScreenInfo
    {
        System.Windows.Forms.Screen screen;

        private ScreenInfo(Forms.Screen screen)
        {
            this.screen = screen;
        }

        /// <summary>
        /// Each read builds a new Rect from the integer screen bounds.
        /// </summary>
        public System.Windows.Rect Bounds => new System.Windows.Rect
        {
            X = screen.Bounds.X,
            Y = screen.Bounds.Y,
            Width = screen.Bounds.Width,
            Height = screen.Bounds.Height
        };

        public static ScreenInfo FromWindow(Window window)
        {
            return new ScreenInfo(Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle));
        }

        public static ScreenInfo FromPoint(double x, double y)
        {
            // Math.Round uses banker's rounding by default, so 2.5 becomes 2 and 3.5 becomes 4
            // before the point is looked up.
            return new ScreenInfo(Forms.Screen.FromPoint(new System.Drawing.Point((int)Math.Round(x), (int)Math.Round(y))));
        }

        public static ScreenInfo FromPoint(Point point)
        {
            return FromPoint(point.X, point.Y);
        }

        /// <summary>
        /// Runs lazily, so the screen list is read only when the result is enumerated.
        /// </summary>
        public static IEnumerable<ScreenInfo> GetAll()
        {
            foreach (var screen in Forms.Screen.AllScreens)
            {
                yield return new ScreenInfo(screen);
            }
        }

        /// <summary>
        /// Spans all monitors, so X and Y can be negative when a monitor sits left of or above the
        /// primary one.
        /// </summary>
        public static Rect GetDesktopArea()
        {
            return new Rect
            {
                X = System.Windows.SystemParameters.VirtualScreenLeft,
                Y = System.Windows.SystemParameters.VirtualScreenTop,
                Width = System.Windows.SystemParameters.VirtualScreenWidth,
                Height = System.Windows.SystemParameters.VirtualScreenHeight
            };
        }
    }
}
