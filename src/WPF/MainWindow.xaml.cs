/*
 * Pairs a sender with a text string in a TimeEvent subclass, whose string form combines the base
 * description with that text.
 */
using System.IO.Ports;
using System.Linq.Expressions;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Selvinex.Common;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Selvinex.WPF
{
    internal class WpfTextBoxTextChanged : TimeEvent
    {
        public WpfTextBoxTextChanged(object sender, string text) : base(sender)
        {
            Text = text;
        }

        /// <summary>
        /// Only the constructor sets this here, and the private setter keeps outside code from
        /// changing it.
        /// </summary>
        public string Text { get; private set; }

        public override string ToString()
        {
            return Strings.WordSequence(base.ToString(), Text);
        }
    }
}
