namespace PrilaDex.Common.Interfaces.DynamicDialogs.Definitions
{
    /// <summary>
    /// Tells when the state of an action changes.
    /// </summary>
    public interface IActionStateChanged
    {
        event StateChangedEventHandler ActionStateChanged;
    }
}
