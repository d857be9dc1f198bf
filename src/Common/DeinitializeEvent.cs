namespace Selvinex.Common {
  /// <summary>
  /// Raised once a socket or port has finished its deinitialization; shared by IO, SMP and SDP.
  /// </summary>
  public class DeinitializeEvent : TimeEvent {

    public DeinitializeEvent(object sender) : base(sender) {
    }

  } // class

}
