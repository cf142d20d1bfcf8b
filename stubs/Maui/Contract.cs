// Stand-in for .NET MAUI: the few members that join the controls (stubs/Maui/Controls) to the
// console screen that plays the phone (stubs/Maui/Screen). MAUI itself has no such types.
using System.Collections.Concurrent;

namespace Microsoft.Maui.Controls
{
    /// <summary>A question the app waits on: an alert, an action sheet or a photo request.</summary>
    public sealed class UserRequest
    {
        public string Kind { get; init; }          // "alert", "sheet", "photo"
        public string Title { get; init; }
        public string Message { get; init; }
        public IReadOnlyList<string> Buttons { get; init; } = Array.Empty<string>();
        public TaskCompletionSource<string> Answer { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

        static readonly ConcurrentQueue<UserRequest> pending = new();

        /// <summary>The oldest unanswered request, or null.</summary>
        public static UserRequest Current => pending.TryPeek(out var r) ? r : null;

        /// <summary>Queues a request and returns the task that completes with the answer (a button text, a path, or null).</summary>
        public static Task<string> Ask(UserRequest request)
        {
            pending.Enqueue(request);
            return request.Answer.Task;
        }

        /// <summary>Answers the oldest request.</summary>
        public static void Reply(string answer)
        {
            if (pending.TryDequeue(out var r)) r.Answer.TrySetResult(answer);
        }
    }

    /// <summary>A view whose content the screen lists as numbered items it can tap (the map's features).</summary>
    public interface IScreenItemsView
    {
        IReadOnlyList<string> GetScreenItems();
        void TapScreenItem(int index);
    }
}
