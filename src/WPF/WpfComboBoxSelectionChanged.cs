using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Selvinex.Common;

namespace Selvinex.WPF
{
    /// <summary>
    /// Event record for a list selection change; Index and Item are only set privately, so both
    /// stay at their defaults unless code inside this class assigns them.
    /// </summary>
    internal class WpfComboBoxSelectionChanged:TimeEvent
    {
        #region  [Constructors]
            public WpfComboBoxSelectionChanged(object sender, int index, object item) : base(sender)
            {
                Index = index;
                Item = item;
            }
        #endregion

        #region  [Properties]
            /// <summary>
            /// Gets the index.
            /// </summary>
            public int Index { get; private set; }

            /// <summary>
            /// Gets the item.
            /// </summary>
            public Object Item { get; private set; }
        #endregion

        #region  [Methods - Overrides]
            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>
            /// A string that represents the current object.
            /// </returns>
            public override string ToString()  { return Strings.WordSequence(base.ToString(), Index, Item); }
        #endregion
    }
}
