// Stand-in for .NET MAUI: Device (named font sizes, main-thread calls, timers) and the dispatcher
// (Microsoft.Maui.Dispatching) — written for this project. The "main thread" is the synchronization context
// current when the Application was made (the console screen's single-threaded context).

namespace Microsoft.Maui.Dispatching
{
    public interface IDispatcher
    {
        bool IsDispatchRequired { get; }
        bool Dispatch(Action action);
    }

    public sealed class Dispatcher : IDispatcher
    {
        static readonly Dispatcher instance = new();

        public static IDispatcher GetForCurrentThread() => instance;

        public bool IsDispatchRequired => Microsoft.Maui.Controls.Device.MainContext != null && SynchronizationContext.Current != Microsoft.Maui.Controls.Device.MainContext;

        public bool Dispatch(Action action)
        {
            Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(action);
            return true;
        }
    }

    public static class DispatcherExtensions
    {
        public static Task DispatchAsync(this IDispatcher dispatcher, Action action)
        {
            var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            dispatcher.Dispatch(() =>
            {
                try { action(); done.SetResult(); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }
    }
}

namespace Microsoft.Maui.Controls
{
    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";
        public const string WinUI = "WinUI";

        /// <summary>The UI thread's context, taken when the Application is made (else the first caller's).</summary>
        internal static SynchronizationContext MainContext { get; set; }

        public static string RuntimePlatform => Android;

        /// <summary>Android's sizes for the named font sizes.</summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Header => 14,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            NamedSize.Caption => 12,
            _ => 14,
        };

        public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

        public static void BeginInvokeOnMainThread(Action action)
        {
            var context = MainContext ?? SynchronizationContext.Current;
            if (context == null) action();
            else context.Post(_ => action(), null);
        }

        /// <summary>Calls <paramref name="callback"/> on the main thread every <paramref name="interval"/> while it returns true.</summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }
}
