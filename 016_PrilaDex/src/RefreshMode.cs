namespace PrilaDex
{
    /// <summary>
    /// How much of a list is reloaded after a change.
    /// </summary>
    public enum RefreshMode
    {
        Disabled,
        Simple,
        Full,
        // Members below are the names parts 004/005 use; names for the same refresh share its value.
        PartialRefresh = Simple,
        List,
        ListToRefresh = List,
        Self
    }
}
