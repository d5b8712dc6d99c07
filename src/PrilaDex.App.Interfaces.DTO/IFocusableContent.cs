namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// Content that puts the focus on its own control when its host gets the focus.
    /// </summary>
    public interface IFocusableContent
    {
        void FocusContent();
    }
}
