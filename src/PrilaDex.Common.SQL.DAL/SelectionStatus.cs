namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// Which rows of a card index are selected.
    /// </summary>
    public enum SelectionStatus
    {
        None,
        NoneSelected,
        OneSelected,
        AllSelected,
        SelectionChanged,
        OneCurrentSomeNotVisible,
        SomeVisibleSelected,
        SomeNotVisibleSelected,
        /// <summary>One item of a list view model is selected.</summary>
        Single,
        /// <summary>Several items of a list view model are selected.</summary>
        Multi,
    }
}
