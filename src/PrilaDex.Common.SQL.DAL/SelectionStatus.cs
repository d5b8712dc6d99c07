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
    }
}
