namespace PrilaDex.Common.Metadata.API.Tools.MD
{
    /// <summary>Names of the parameters the engine hands to data operations.</summary>
    public static class DataOperationParams
    {
        /// <summary>The ExecuteEventOperationParams of a ValueChanged operation.</summary>
        public const string EventParams = "EventParams";
    }
}
