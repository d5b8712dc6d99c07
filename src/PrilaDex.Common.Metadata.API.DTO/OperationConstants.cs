namespace PrilaDex.Common.Metadata.API.DTO
{
    public static class OperationConstants
    {
        /// <summary>Names of the operation parameters that the engine sets.</summary>
        public static class Params
        {
            /// <summary>The ExecuteEventOperationParams of an operation raised by a field's event (ValueChanged ...).</summary>
            public const string EventParams = "EventParams";
        }
    }
}
