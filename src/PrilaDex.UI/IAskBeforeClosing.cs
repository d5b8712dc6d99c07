namespace PrilaDex.UI
{
    /// <summary>
    /// A control that must be asked before the view holding it closes; CanClose returns false when
    /// the user chose to stay (e.g. unsaved changes).
    /// </summary>
    public interface IAskBeforeClosing
    {
        ReturnEventHandler<bool> CanClose { get; }
    }
}
