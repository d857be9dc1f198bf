/*
 * Event arguments that record the raising object and the local time at construction; ToString
 * returns the runtime type name, so derived classes report their own name.
 */
using System;

namespace Selvinex.Common {
  public class TimeEvent : EventArgs {

    private object sender;
    private DateTime time;

    public object Sender {
      get { return this.sender; }
      private set { this.sender = value; }
    }

    public DateTime Time {
      get { return this.time; }
      private set { this.time = value; }
    }

    public TimeEvent(object sender) {
      this.Sender = sender;
      this.Time = DateTime.Now;
    }

    public override string ToString() {
      return this.GetType().Name;
    }

  } // class

}
