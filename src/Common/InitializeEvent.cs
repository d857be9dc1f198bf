namespace Selvinex.Common {
  /// <summary>
  /// Raised once a socket or port has finished its initialization; shared by IO, SMP and SDP.
  /// </summary>
  public class InitializeEvent : TimeEvent {

    public InitializeEvent(object sender) : base(sender) {
    }

  } // class

}
