namespace PrilaDex.App.Interfaces
{
    /// <summary>
    /// Content that puts the focus on its own control when its host gets the focus.
    /// </summary>
    public interface IFocusableContent
    {
        void FocusContent();
    }
}
