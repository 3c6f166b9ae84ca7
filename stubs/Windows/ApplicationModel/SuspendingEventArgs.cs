// Stand-in for Windows.ApplicationModel's suspending event args and deferral. DeferralCompleted
// lets the host wait until the app completes the deferral it took.
using System.Threading.Tasks;

namespace Windows.ApplicationModel
{
    public sealed class SuspendingEventArgs
    {
        public SuspendingOperation SuspendingOperation { get; } = new SuspendingOperation();
    }

    public sealed class SuspendingOperation
    {
        TaskCompletionSource deferral;

        public SuspendingDeferral GetDeferral() => new SuspendingDeferral(deferral = new TaskCompletionSource());

        // Finished at once when no deferral was taken, else when it is completed.
        public Task DeferralCompleted => deferral?.Task ?? Task.CompletedTask;
    }

    public sealed class SuspendingDeferral
    {
        readonly TaskCompletionSource completion;

        internal SuspendingDeferral(TaskCompletionSource completion) { this.completion = completion; }

        public void Complete() => completion.TrySetResult();
    }
}
