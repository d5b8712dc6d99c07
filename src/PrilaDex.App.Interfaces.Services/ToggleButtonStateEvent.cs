namespace PrilaDex.App.Interfaces.Services
{
    /// <summary>
    /// A signal to the toggle buttons of a parameter: its state changed, or a new manager took it.
    /// </summary>
    public class ToggleButtonStateEvent
    {
        public ToggleButtonStateEvent(string stateParameterName, ToggleButtonStateChange state, bool value)
        {
            StateParameterName = stateParameterName;
            State = state;
            Value = value;
        }

        public string StateParameterName { get; }

        public ToggleButtonStateChange State { get; }

        public bool Value { get; }
    }

    /// <summary>
    /// What a toggle button state signal tells.
    /// </summary>
    public enum ToggleButtonStateChange
    {
        StateChanged,
        ManagerChanged,
        Destroyed,
    }
}
