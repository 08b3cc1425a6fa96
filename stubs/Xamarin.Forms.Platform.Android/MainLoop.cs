// Stand-in for the Android main looper: a single-thread SynchronizationContext that runs posted work in order
// on the thread that calls Run, until Quit.
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

        public int ThreadId { get; private set; } = -1;

        public override void Post(SendOrPostCallback d, object state)
        {
            try { _queue.Add((d, state)); }
            catch (System.InvalidOperationException) { } // quit: the work is dropped
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (System.Environment.CurrentManagedThreadId == ThreadId) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(s => { try { d(s); } finally { done.Set(); } }, state);
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        public void Run()
        {
            ThreadId = System.Environment.CurrentManagedThreadId;
            SetSynchronizationContext(this);
            foreach (var (d, state) in _queue.GetConsumingEnumerable())
                d(state);
        }

        public void Quit() => _queue.CompleteAdding();
    }
}
