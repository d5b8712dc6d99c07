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
        Critical,
        /// <summary>A positive outcome to report, no fault.</summary>
        Ok,
        /// <summary>A question to put to the user before going on.</summary>
        Question,

        Info = Information,
        Message = Information,
        Normal = Ok,
        WARNING = Warning,
        /// <summary>The record cannot be saved with this fault.</summary>
        CANNOT_COMMIT = ValidationError,
        error = Error
    }
}
