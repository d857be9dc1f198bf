namespace Selvinex.Common {
  /// <summary>
  /// Raised once a socket or port has finished its reset; shared by IO, SMP and SDP.
  /// </summary>
  public class ResetEvent : TimeEvent {

    public ResetEvent(object sender) : base(sender) {
    }

  } // class

}
