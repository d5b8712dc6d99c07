using System;

namespace PrilaDex.Common.Interfaces.DynamicDialogs
{
    /// <summary>
    /// Tells that an action of a dynamic dialog changed its state, and whether the dialog closes.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(string actionName, object newState, Type sourceType, bool shouldCloseDialog)
        {
            ActionName = actionName;
            NewState = newState;
            SourceType = sourceType;
            ShouldCloseDialog = shouldCloseDialog;
        }

        public string ActionName { get; }

        public object NewState { get; }

        public Type SourceType { get; }

        public bool ShouldCloseDialog { get; }
    }

    /// <summary>
    /// A state change of an action with a typed state.
    /// </summary>
    public class StateChangedEventArgs<TState> : StateChangedEventArgs
    {
        public StateChangedEventArgs(string actionName, TState newState, Type sourceType, bool shouldCloseDialog)
            : base(actionName, newState, sourceType, shouldCloseDialog)
        {
            State = newState;
        }

        public TState State { get; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);
}
