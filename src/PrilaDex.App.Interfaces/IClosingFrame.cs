namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// A view or view model told that its frame is closing, to let go of what it holds.
    /// </summary>
    public interface IClosingFrame
    {
        void ClosingFrame();
    }
}
