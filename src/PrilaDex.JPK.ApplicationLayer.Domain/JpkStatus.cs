namespace PrilaDex.JPK.ApplicationLayer.Domain
{
    /// <summary>
    /// State of a JPK report on its way to the tax portal, as the report's status file stores it (by name).
    /// </summary>
    public enum JpkStatus
    {
        Undefined,
        New,
        Checked,
        Unsended,
        Sent,
        SentPreviously,
        Confirmed,
        Rejected,
        AuthorizationsError,
        Untouchable
    }
}
