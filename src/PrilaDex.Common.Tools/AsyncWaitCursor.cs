using System;
using System.Threading;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// A wait cursor for work that is usually quick: Show(delay) shows it only when Hide has not
    /// come within the delay (in milliseconds), so short work does not make the cursor blink.
    /// Show/Hide pairs may nest; the cursor goes when the outermost Hide comes.
    /// </summary>
    public static class AsyncWaitCursor
    {
        private static readonly object sync = new object();
        private static int depth;
        private static bool shown;
        private static Timer timer;

        public static void Show(int delay)
        {
            lock (sync)
            {
                depth++;
                if (depth > 1)
                {
                    return;
                }

                timer = new Timer(OnDelayElapsed, null, Math.Max(0, delay), Timeout.Infinite);
            }
        }

        public static void Hide()
        {
            lock (sync)
            {
                if (depth == 0)
                {
                    return;
                }

                depth--;
                if (depth > 0)
                {
                    return;
                }

                timer?.Dispose();
                timer = null;
                if (shown)
                {
                    shown = false;
                    WaitCursorCore.Leave();
                }
            }
        }

        private static void OnDelayElapsed(object state)
        {
            lock (sync)
            {
                if (depth == 0 || shown)
                {
                    return;
                }

                shown = true;
                WaitCursorCore.Enter();
            }
        }
    }
}
