namespace PrilaDex.App.Interfaces.Lists
{
    /// <summary>
    /// The filter that a link opens a card index with: a search text, or a named filter of the
    /// side bar with its filter string.
    /// </summary>
    public class LinkFilterCriteria
    {
        public string SearchText { get; set; }

        public string FilterName { get; set; }

        public string FilterString { get; set; }

        public bool HasSearchText => !string.IsNullOrEmpty(SearchText);

        public bool HasFilterCriteria => !string.IsNullOrEmpty(FilterName) || !string.IsNullOrEmpty(FilterString);
    }
}
