/*
 * Wraps a double value in a TimeEvent tied to its sender, and adds that value after the base
 * event's text in ToString.
 */
using System.Windows.Controls;
using System.Windows;
using Selvinex.Common;


namespace Selvinex.WPF
   {
#region Events

   // Class handles ProgressBar events
   internal class WpfProgressBarValueChanged : TimeEvent
      {
      double _value = 0;
      public WpfProgressBarValueChanged(object sender, double value) : base(sender) { Value = value; }
      /// <summary>
      /// The setter is private, so only the constructor assigns Value.
      /// </summary>
      public double Value { get { return _value;  } private set { _value = value; } }

      public override string ToString()
      {
        return Strings.WordSequence(base.ToString(), Value);
      }
    }

#endregion
  }
