using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// A process asks its progress bar to show a value, or to run without one (indeterminate).
    /// </summary>
    public class ProgressChangeRequestedEventArgs : EventArgs
    {
        public ProgressChangeRequestedEventArgs(int valueRequested, bool indeterminateRequested = false)
        {
            ValueRequested = valueRequested;
            IndeterminateRequested = indeterminateRequested;
        }

        public int ValueRequested { get; }

        public bool IndeterminateRequested { get; }
    }
}
