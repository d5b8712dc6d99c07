namespace PrilaDex.Common.Application.ViewModels.CardIndex
{
    /// <summary>
    /// Filters a card index by a search in one of its columns.
    /// </summary>
    public interface ISearchColumnFilter
    {
        /// <summary>Whether the card index of the description can be searched by a column.</summary>
        bool CanExecuteSearchColumnFilter(string descriptionName);

        /// <summary>Lets the user search the card index of the view model; true when it filtered.</summary>
        bool ExecuteSearchColumnFilter(object cardIndexViewModel);

        /// <summary>Applies the saved column search to the card index of the view model; true when applied.</summary>
        bool ApplySearchColumnSettings(object cardIndexViewModel);
    }
}
