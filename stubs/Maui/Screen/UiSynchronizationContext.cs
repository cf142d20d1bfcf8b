// Stand-in for the phone's UI thread (Android's main looper, which MAUI's dispatcher posts to): a single-threaded
// synchronization context. Posted callbacks wait in a queue and run only while some thread pumps it
// (the console screen, or a test); async-void operations are counted so the pump knows when work is done.
using System.Collections.Concurrent;
using System.Diagnostics;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Screen
{
    public sealed class UiSynchronizationContext : SynchronizationContext
    {
        public static UiSynchronizationContext Instance { get; } = new();

        /// <summary>How long nothing may be posted before the work counts as done.</summary>
        public static TimeSpan QuietPeriod { get; set; } = TimeSpan.FromMilliseconds(50);
        /// <summary>The longest a pump waits for outstanding work.</summary>
        public static TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(15);

        readonly ConcurrentQueue<(SendOrPostCallback callback, object state)> queue = new();
        readonly AutoResetEvent posted = new(false);
        readonly object pumpLock = new();
        readonly List<Exception> errors = new();
        int operations;
        int httpRequests;
        long lastActivity = Stopwatch.GetTimestamp();
        static ActivityListener httpListener;

        UiSynchronizationContext()
        {
            // HttpClient requests the app starts without awaiting them in an async-void method are counted too.
            httpListener = new ActivityListener
            {
                ShouldListenTo = s => s.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.PropagationData,
                ActivityStarted = _ => { Interlocked.Increment(ref httpRequests); Touch(); },
                ActivityStopped = _ => { Interlocked.Decrement(ref httpRequests); Touch(); },
            };
            ActivitySource.AddActivityListener(httpListener);
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Enqueue((d, state));
            Touch();
            posted.Set();
        }

        /// <summary>Runs the callback at once (the callers here are on the pumping thread).</summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override void OperationStarted() { Interlocked.Increment(ref operations); Touch(); }

        public override void OperationCompleted() { Interlocked.Decrement(ref operations); Touch(); posted.Set(); }

        void Touch() => Interlocked.Exchange(ref lastActivity, Stopwatch.GetTimestamp());

        /// <summary>Exceptions the app's callbacks threw (on a phone they would end the app); taken and cleared.</summary>
        public IReadOnlyList<Exception> TakeErrors()
        {
            lock (errors) { var list = errors.ToList(); errors.Clear(); return list; }
        }

        /// <summary>Runs the action on this context (from the calling thread), then pumps until idle.</summary>
        public void Run(Action action)
        {
            lock (pumpLock)
            {
                var previous = Current;
                SetSynchronizationContext(this);
                try
                {
                    Execute(_ => action(), null);
                    Touch();
                    Pump();
                }
                finally { SetSynchronizationContext(previous); }
            }
        }

        /// <summary>Pumps posted callbacks until the queue is empty, no async-void operation or request is outstanding
        /// (or the app waits on a UserRequest), and nothing new came for QuietPeriod; at most MaxWait.</summary>
        void Pump()
        {
            var deadline = Stopwatch.GetTimestamp() + (long)(MaxWait.TotalSeconds * Stopwatch.Frequency);
            var quiet = (long)(QuietPeriod.TotalSeconds * Stopwatch.Frequency);
            while (true)
            {
                while (queue.TryDequeue(out var item))
                {
                    Execute(item.callback, item.state);
                    Touch();
                }
                var now = Stopwatch.GetTimestamp();
                bool waiting = UserRequest.Current != null;
                bool busy = Volatile.Read(ref httpRequests) > 0 || (!waiting && Volatile.Read(ref operations) > 0);
                if (!busy && queue.IsEmpty && now - Interlocked.Read(ref lastActivity) >= quiet) return;
                if (now >= deadline) return;
                posted.WaitOne(10);
            }
        }

        void Execute(SendOrPostCallback callback, object state)
        {
            try { callback(state); }
            catch (Exception ex) { lock (errors) errors.Add(ex); }
        }
    }
}
