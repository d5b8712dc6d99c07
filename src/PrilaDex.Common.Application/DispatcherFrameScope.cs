// Part of the program's common application layer (PrilaDex.Common.Application) that no part of the first
// commit holds; written from its caller (001 KsefSendOperationService).
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace PrilaDex.Common.Application
{
    /// <summary>
    /// Runs asynchronous work from a synchronous caller on the UI thread: the dispatcher keeps pumping
    /// (a nested frame) until the work ends, so the window stays responsive, and the result is returned.
    /// </summary>
    public static class DispatcherFrameScope
    {
        public static T Execute<T>(Func<Task<T>> work)
        {
            var task = work();
            if (!task.IsCompleted)
            {
                var frame = new DispatcherFrame();
                task.ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
                Dispatcher.PushFrame(frame);
            }
            return task.GetAwaiter().GetResult();
        }
    }
}
