/*
 * Captures the first caller's synchronization context once and marshals callbacks onto it, either
 * blocking (Invoke) or queued (BeginInvoke); Initialize must first run on the target thread.
 */
using System.Threading;

namespace Check_Kill
{
  public static class Adapter
  {
    public static SynchronizationContext Dispacher { get; private set; }

    public static void Initialize()
    {
      if (Dispacher == null)
      {
        Dispacher = SynchronizationContext.Current;
      }
    }

    public static void Invoke(SendOrPostCallback d, object state)
    {
      Dispacher.Send(d, state);
    }

    public static void BeginInvoke(SendOrPostCallback d, object state)
    {
      Dispacher.Post(d, state);
    }
  }
}
