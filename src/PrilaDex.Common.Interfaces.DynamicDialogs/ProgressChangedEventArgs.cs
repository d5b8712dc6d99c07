using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    /// <summary>
    /// The progress of a process shown in a dynamic dialog: its state and percent.
    /// </summary>
    public class ProgressChangedEventArgs : EventArgs
    {
        public ProgressChangedEventArgs(ProcessState state, int value)
        {
            State = state;
            Value = value;
        }

        public ProcessState State { get; }

        public int Value { get; }

        public enum ProcessState
        {
            Processing,
            Finished,
            Interupted,
        }
    }

    public delegate void ProgressChangedEventHandler(object sender, ProgressChangedEventArgs args);
}
