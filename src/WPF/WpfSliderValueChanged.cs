/*
 * Wraps a slider's new value in a TimeEvent that carries the sender, and adds that value to the
 * event's text form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Selvinex.Common;

namespace Selvinex.WPF
{
    class WpfSliderValueChanged : TimeEvent 
    {
        public WpfSliderValueChanged(object sender, double value) : base(sender)
        {
            Value = value;
        }

        public double Value
        { 
            get;
            // Only the constructor sets this.
            private set;
        }

        public override string ToString()
        {
 	        // The base text comes first, then the value.
 	        return Strings.WordSequence(base.ToString(), Value );
        }
    }
}
