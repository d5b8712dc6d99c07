using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>Short ways to build operation results, merging the messages of the results they follow.</summary>
    public static class Result
    {
        public static OperationResult Ok(ExecuteOperationArgs args)
        {
            return new OperationResult(args);
        }

        /// <summary>A successful result carrying the messages of the results that led to it.</summary>
        public static OperationResult Ok(ExecuteOperationArgs args, List<OperationResult> previous)
        {
            return Merged(new OperationResult(args), previous?.ToArray());
        }

        public static OperationResult<T> Ok<T>(ExecuteOperationArgs args, T data, params OperationResult[] previous)
        {
            return Merged(new OperationResult<T>(args, data), previous);
        }

        public static OperationResult Error(ExecuteOperationArgs args, string message, params OperationResult[] previous)
        {
            return Merged(new OperationResult(args, message, MessageSeverity.Error), previous);
        }

        public static OperationResult Error(ExecuteOperationArgs args, string message, Exception exception)
        {
            var text = exception == null ? message : message + Environment.NewLine + exception.Message;
            return new OperationResult(args, text, MessageSeverity.Exception);
        }

        public static OperationResult<T> Error<T>(ExecuteOperationArgs args, string message)
        {
            return new OperationResult<T>(args, message, MessageSeverity.Error);
        }

        public static OperationResult CanExecute(ExecuteOperationArgs args)
        {
            return new OperationResult(args, true);
        }

        public static OperationResult CanExecute(ExecuteOperationArgs args, Func<bool> condition)
        {
            return new OperationResult(args, condition());
        }

        public static OperationResult CanNotExecute(ExecuteOperationArgs args)
        {
            return new OperationResult(args, false);
        }

        /// <summary>A false result carrying the messages of the given results.</summary>
        public static OperationResult False(ExecuteOperationArgs args, params OperationResult[] previous)
        {
            return Merged(new OperationResult(args, false), previous);
        }

        public static OperationResult False(ExecuteOperationArgs args, IEnumerable<OperationResult> previous)
        {
            return False(args, previous?.ToArray());
        }

        /// <summary>The user cancelled the operation: no error, nothing done.</summary>
        public static OperationResult Cancel(ExecuteOperationArgs args)
        {
            return new OperationResult(args) { Cancelled = true };
        }

        public static OperationResult Cancel(ExecuteOperationArgs args, string message)
        {
            return new OperationResult(args, message, MessageSeverity.Information) { Cancelled = true };
        }

        /// <summary>Stops the sequence of services of the operation without an error.</summary>
        public static OperationResult BreakOperations(ExecuteOperationArgs args)
        {
            return new OperationResult(args) { BreakOperationsSequence = true };
        }

        public static OperationResult<T> BreakOperations<T>(ExecuteOperationArgs args, params OperationResult[] previous)
        {
            return Merged(new OperationResult<T>(args) { BreakOperationsSequence = true }, previous);
        }

        /// <summary>One result holding the messages of all; it breaks the sequence when any of them does.</summary>
        public static OperationResult Merge(ExecuteOperationArgs args, IEnumerable<OperationResult> results)
        {
            return Merged(new OperationResult(args), results?.ToArray());
        }

        public static OperationResult Merge(ExecuteOperationArgs args, params OperationResult[] results)
        {
            return Merged(new OperationResult(args), results);
        }

        /// <summary>Runs next on the data of a successful result that does not break the sequence; otherwise gives the result back.</summary>
        public static OperationResult<T> Then<T>(OperationResult<T> result, Func<T, OperationResult<T>> next)
        {
            if (result == null || result.HasErrors || result.BreakOperationsSequence)
                return result;
            return Merged(next(result.Value), new OperationResult[] { result });
        }

        /// <summary>Runs a last step that gives an untyped result, under the same rule as the typed Then.</summary>
        public static OperationResult Then<T>(OperationResult<T> result, Func<T, OperationResult> next)
        {
            if (result == null || result.HasErrors || result.BreakOperationsSequence)
                return result;
            return Merged(next(result.Value), new OperationResult[] { result });
        }

        private static TResult Merged<TResult>(TResult target, OperationResult[] previous) where TResult : OperationResult
        {
            if (previous == null)
                return target;
            var earlier = new List<DataFieldMessage>();
            foreach (var result in previous.Where(r => r != null))
            {
                earlier.AddRange(result.Messages ?? new List<DataFieldMessage>());
                target.BreakOperationsSequence |= result.BreakOperationsSequence;
                foreach (var param in result.ResultValues ?? new Dictionary<string, object>())
                    if (!target.ResultValues.ContainsKey(param.Key))
                        target.ResultValues[param.Key] = param.Value;
            }
            target.Messages.InsertRange(0, earlier);
            return target;
        }
    }
}
