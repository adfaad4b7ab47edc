// The phone's UI thread (the host's part): one queue of callbacks, run on the thread that drives the phone, counting the
// async-void handlers that are still running so that the phone knows when the app is idle.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    public class UiContext : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int running;

        public int Running => Volatile.Read(ref running);

        // What the app threw and did not catch (on a real phone the app would stop).
        public ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public override SynchronizationContext CreateCopy() => this;

        // Runs queued callbacks until every async handler has finished, or until the ones left wait for the person
        // (waiting() is true: an open alert, action sheet or photo picker) and nothing else arrives for a moment.
        public void RunUntilIdle(Func<bool> waiting, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (DateTime.UtcNow < end)
            {
                if (queue.TryTake(out var item, Running == 0 || waiting() ? 150 : 50))
                {
                    Run(item);
                    continue;
                }
                if (Running == 0 || waiting())
                {
                    return;
                }
            }
            Console.Error.WriteLine("phone: the app is still busy after " + limit.TotalSeconds + " s");
        }

        void Run((SendOrPostCallback, object) item)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                item.Item1(item.Item2);
            }
            catch (Exception ex)
            {
                Errors.Enqueue(ex);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }
    }
}
