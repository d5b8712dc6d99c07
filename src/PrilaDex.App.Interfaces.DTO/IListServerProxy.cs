namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// The view that steps through the rows of a card index (the list server): it is told when
    /// the visible rows change and when the list closes.
    /// </summary>
    public interface IListServerProxy
    {
        void ResetNavigationButtons();

        void ClosingListView();
    }
}
