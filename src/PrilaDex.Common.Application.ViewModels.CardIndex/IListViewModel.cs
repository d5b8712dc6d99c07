using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// The list of a card index as its commands see it: which of its items are selected and the
    /// SQL filter that picks them.
    /// </summary>
    public interface IListViewModel : ICardIndexGrid
    {
        SelectionStatus SelectionStatus { get; }

        /// <summary>The SQL filter of the list's items; with selected true, of its selected items only.</summary>
        string GetActiveSqlFilter(bool selected);
    }
}
