/*
 * Captures a SynchronizationContext once through Initialize, then runs callbacks on it: Invoke
 * waits for the callback through Send, and BeginInvoke queues it through Post without waiting.
 */
using System.Threading;

namespace CalbeVex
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
