namespace PrilaDex
{
    /// <summary>
    /// How much of a list is reloaded after a change.
    /// </summary>
    public enum RefreshMode
    {
        Disabled,
        Simple,
        Full
    }
}
