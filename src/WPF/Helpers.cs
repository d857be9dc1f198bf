/*
 * Loads XAML under Resources by name and offers small WPF utilities: packing a Color into a 32-bit
 * ARGB integer and lazily walking the visual or logical tree for descendants of a given type. The
 * loaders build the relative URI Resources/{name}.xaml, where the name is a bare type name, so the
 * file name must match the class name without its namespace.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Selvinex.WPF
{
    internal static class Helpers
    {
        #region Loading Values From Dictionaries

        internal static void LoadComponent(object target, Type type)
        {
            Application.LoadComponent(target, new Uri(string.Format("Resources/{0}.xaml", type.Name), UriKind.Relative));
        }
        internal static ResourceDictionary LoadDictionary(string name)
        {
            return (ResourceDictionary) Application.LoadComponent(new Uri(string.Format("Resources/{0}.xaml", name), UriKind.Relative));
        }
        internal static Style LoadStyle(Type type)
        {
            return LoadDictionary(type.Name)[type] as Style;
        }

        #endregion Loading Values From Dictionaries

        #region Colors

        /// <summary>
        /// Packs alpha, red, green and blue bytes into one int; with alpha at 255 the sign bit is
        /// set, so opaque white (255, 255, 255, 255) gives -1, that is 0xFFFFFFFF.
        /// </summary>
        public static int ColorToArgb(Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }

        #endregion Colors

        #region Visual Tree Navigations

        /// <summary>
        /// Depth-first, pre-order and lazy: a matching child is yielded before its own descendants,
        /// the children of matches are still searched, and the parent itself is never returned; a
        /// null parent yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                for (int index = 0; index < VisualTreeHelper.GetChildrenCount(parent); index++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, index);
                    if (child is T current)
                    {
                        yield return current;
                    }

                    foreach (T descendant in FindVisualChildren<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }
        public static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                // Logical children can be plain objects such as strings; those are skipped and not
                // descended into.
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    if (child is DependencyObject dependencyChild)
                    {
                        if (dependencyChild is T current)
                        {
                            yield return current;
                        }

                        foreach (T descendant in FindLogicalChildren<T>(dependencyChild))
                        {
                            yield return descendant;
                        }
                    }
                }
            }
        }

        #endregion Visual Tree Navigations
    }
}
