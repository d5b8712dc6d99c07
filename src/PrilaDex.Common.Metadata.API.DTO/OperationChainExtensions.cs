using System;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// Chains the steps of an operation: each step gets the data of the step before it and runs only when
    /// that step ended without an error and did not break the operation; the messages of the earlier steps are kept.
    /// </summary>
    public static class OperationChainExtensions
    {
        public static OperationResult<T> Ok<T>(this ExecuteOperationArgs args, T data)
        {
            return new OperationResult<T>(args, data);
        }

        public static OperationResult<T> Error<T>(this ExecuteOperationArgs args, string message)
        {
            return new OperationResult<T>(args, message, MessageSeverity.Error);
        }

        public static OperationResult<T> BreakOperations<T>(this ExecuteOperationArgs args)
        {
            return new OperationResult<T>(args) { BreakOperationsSequence = true };
        }

        public static OperationResult<TNext> Then<T, TNext>(this OperationResult<T> result, Func<T, OperationResult<TNext>> next)
        {
            if (Stops(result))
            {
                var stopped = new OperationResult<TNext>(result?.OperationArgs);
                stopped.MergePartialResults(result);
                return stopped;
            }
            var following = next(result.Value) ?? new OperationResult<TNext>(result.OperationArgs);
            following.Messages.InsertRange(0, result.Messages);
            return following;
        }

        public static OperationResult Then<T>(this OperationResult<T> result, Func<T, OperationResult> next)
        {
            if (Stops(result))
                return result;
            var following = next(result.Value) ?? new OperationResult(result.OperationArgs);
            following.Messages.InsertRange(0, result.Messages);
            return following;
        }

        private static bool Stops(OperationResult result)
        {
            return result == null || result.HasErrors || result.BreakOperationsSequence || result.Cancelled;
        }
    }
}
