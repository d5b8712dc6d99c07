namespace PrilaDex.Common.Interfaces.CardIndex
{
    /// <summary>Where the opener should show a form: as it chooses (an open view of the same item may be reused) or in a new form.</summary>
    public enum PreferredViewVisibility
    {
        Default = 0,
        NewForm = 1,
    }
}
