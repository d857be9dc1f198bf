/*
 * Records a radio button's checked state as a timed event whose state is fixed at construction,
 * and renders it from the base event's text plus that state.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Selvinex.WPF
{
    class WpfRadioButtonStateChanged : Common.TimeEvent
    {                
        private bool _Check = false;
        public WpfRadioButtonStateChanged(object sender, bool check) : base(sender)
        {
            Check = check;
        }
        public bool Check
        {
            get
            {
                return _Check;
            }
            // The private setter leaves the constructor as the only place where the state is
            // assigned.
            private set
            {
                _Check = value;
            }
        }

        public override string ToString()
        {
            return Selvinex.Common.Strings.WordSequence(base.ToString(), Check);
        }
    }
}
