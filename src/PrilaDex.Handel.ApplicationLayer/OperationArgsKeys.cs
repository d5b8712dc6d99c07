// Part of the trade application layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (001 product data operations services).
namespace PrilaDex.Handel.ApplicationLayer
{
    /// <summary>Keys of the operation parameters (OperationArgs.OperationParams) that the trade services read.</summary>
    public static class OperationArgsKeys
    {
        /// <summary>The ExecuteEventOperationParams of a ValueChanged operation.</summary>
        public const string EventParams = nameof(EventParams);
    }
}
