namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// A card index as a source of rows: the current row and the selection.
    /// </summary>
    public interface ICardIndexItemSource
    {
        int CurrentRowId { get; }

        int SelectedRowsCount { get; }

        bool AllRowsSelected { get; }
    }
}
