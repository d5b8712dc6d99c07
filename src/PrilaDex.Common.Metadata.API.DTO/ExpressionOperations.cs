using PrilaDex.Common.Metadata.API.Enums;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Names used by the operations that recalculate a form's expressions when a field changes.</summary>
    public static class ExpressionOperations
    {
        /// <summary>The operation parameter that carries the ExecuteEventOperationParams of the change.</summary>
        public const string EventParam = "EventParams";

        /// <summary>Categories of the recalculation operations.</summary>
        public static class RecalculationParams
        {
            public const string BuildIn = CRUDOperations.BuildIn;
        }
    }
}
