namespace PrilaDex.App.Interfaces.DTO
{
    /// <summary>
    /// Whether a link hands over the current row alone or a selection of rows.
    /// </summary>
    public enum UseLinkMode
    {
        Single,
        Multi,
    }
}
