namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>State of an EDP entry; the first two follow the source of its document (journal, buffer).</summary>
    public enum EDPStatus
    {
        Accepted = 0,
        Buffer = 1,
        Eliminated = 2
    }
}
