namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A view asked whether its frame may close (it may ask the user about unsaved changes).
    /// </summary>
    public interface IAskBeforeClose
    {
        bool CanClose();
    }
}
