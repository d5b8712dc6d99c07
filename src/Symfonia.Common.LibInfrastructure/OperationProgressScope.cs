using System;

namespace Symfonia.Common.LibInfrastructure
{
    /// <summary>The progress of a long operation, in percent.</summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; }
    }

    /// <summary>
    /// A long operation made of steps (creating a company ...): each step done reports the percent
    /// done to whoever listens to <see cref="ProgressChanged"/> (the window that waits for it).
    /// </summary>
    public sealed class OperationProgressScope : IDisposable
    {
        private readonly int steps;
        private int done;

        public OperationProgressScope(int steps)
        {
            this.steps = Math.Max(1, steps);
            Report(this, 0);
        }

        public static event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        /// <summary>One step is done.</summary>
        public void Step()
        {
            done = Math.Min(steps, done + 1);
            Report(this, done * 100 / steps);
        }

        public static void Report(object sender, int progress)
        {
            ProgressChanged?.Invoke(sender, new ProgressChangedEventArgs(Math.Max(0, Math.Min(100, progress))));
        }

        public void Dispose()
        {
            if (done < steps)
            {
                done = steps;
                Report(this, 100);
            }
        }
    }
}
