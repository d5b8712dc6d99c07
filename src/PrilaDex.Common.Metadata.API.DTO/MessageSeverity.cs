namespace PrilaDex.Common.Metadata.API.DTO
{
    public enum MessageSeverity
    {
        None = 0,
        Information,
        Warning,
        ValidationError,
        Error,
        Exception,
        Critical
    }
}
