namespace PrilaDex.Documents
{
    /// <summary>A document control whose list items its host opens.</summary>
    public interface IListItemOpenable
    {
        event OpenListItemDelegate OpenListItem;
    }
}
