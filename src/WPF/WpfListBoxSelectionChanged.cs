/*
 * Records a list box selection change as a timed event holding the selected index and item.
 */
using System;
using System.Windows.Forms;
using Selvinex.Common;

namespace Selvinex.WPF
{
    class WpfListBoxSelectionChanged : TimeEvent
    {
        public WpfListBoxSelectionChanged(object sender, int index, object item) : base(sender)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; private set; }
        public object Item { get; private set; }

        public override string ToString()
        {
            // Passes the base event text, then Index, then Item, in that order, to the shared
            // WordSequence helper.
            return Selvinex.Common.Strings.WordSequence(base.ToString(), Index, Item);
        }
    }
}
