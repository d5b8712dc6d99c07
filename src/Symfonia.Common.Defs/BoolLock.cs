namespace Symfonia.Common.Defs
{
    /// <summary>A flag shared between threads; lock on the instance to test and set it together.</summary>
    public class BoolLock
    {
        private volatile bool _state;

        public BoolLock(bool state) { _state = state; }

        public bool State { get => _state; set => _state = value; }

        public static implicit operator bool(BoolLock value) => value != null && value.State;
    }
}
