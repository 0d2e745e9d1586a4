namespace System.Native.DirectShow
{
 /// <summary>
  /// Provides information about an event.
  /// </summary>
  public class EventCodeEventArgs_ : EventArgs
  {
    /// <summary>
    /// Gets the event code.
    /// </summary>
    /// <value>
    /// The event code.
    /// </value>
    public EventCode EventCode { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="EventCodeEventArgs_"/> class.
    /// </summary>
    /// <param name="eventCode">The event code.</param>
    public EventCodeEventArgs_(EventCode eventCode)
    {
      // Set only here; the code cannot be changed after construction.
      EventCode = eventCode;
    }
  }
}
