using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// The outcome of a data operation: the arguments it answered, the data it gives back (for
    /// CanExecuteOperation a bool), the parameters it hands on and the messages it raised.
    /// </summary>
    public class OperationResult
    {
        public OperationResult(ExecuteOperationArgs operationArgs)
        {
            OperationArgs = operationArgs;
            Messages = new List<DataFieldMessage>();
            ResultValues = new Dictionary<string, object>();
        }

        public OperationResult(ExecuteOperationArgs operationArgs, object resultData)
            : this(operationArgs)
        {
            ResultData = resultData;
        }

        public OperationResult(ExecuteOperationArgs operationArgs, bool result)
            : this(operationArgs, (object)result)
        {
        }

        public OperationResult(ExecuteOperationArgs operationArgs, Dictionary<string, object> resultValues)
            : this(operationArgs)
        {
            if (resultValues != null)
                ResultValues = resultValues;
        }

        public OperationResult(ExecuteOperationArgs operationArgs, object resultData, Dictionary<string, object> resultValues)
            : this(operationArgs, resultValues)
        {
            ResultData = resultData;
        }

        public OperationResult(ExecuteOperationArgs operationArgs, bool result, Dictionary<string, object> resultValues)
            : this(operationArgs, (object)result, resultValues)
        {
        }

        /// <summary>A result that hands on the messages of another result.</summary>
        public OperationResult(ExecuteOperationArgs operationArgs, bool result, List<DataFieldMessage> messages)
            : this(operationArgs, result)
        {
            if (messages != null)
                Messages.AddRange(messages);
        }

        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity messageSeverity)
            : this(operationArgs)
        {
            Messages.Add(new DataFieldMessage(message, null, messageSeverity));
        }

        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity messageSeverity, object resultData)
            : this(operationArgs, message, messageSeverity)
        {
            ResultData = resultData;
        }

        public ExecuteOperationArgs OperationArgs { get; set; }

        public object ResultData { get; set; }

        public Dictionary<string, object> ResultValues { get; set; }

        /// <summary>A value handed on with the result (e.g. "BlockUpdateOnValueChanged"); a missing one reads as null.</summary>
        public object this[string name]
        {
            get { return ResultValues != null && ResultValues.TryGetValue(name, out var value) ? value : null; }
            set
            {
                if (ResultValues == null)
                    ResultValues = new Dictionary<string, object>();
                ResultValues[name] = value;
            }
        }

        public List<DataFieldMessage> Messages { get; set; }

        /// <summary>The fields the operation changed in the data: path to new value.</summary>
        public Dictionary<string, object> ChangedData { get; set; }

        /// <summary>The user cancelled the operation.</summary>
        public bool Cancelled { get; set; }

        /// <summary>The operation was broken off and its effects undone.</summary>
        public bool Aborted { get; set; }

        /// <summary>Set by a service to stop the engine from running the next services of the operation.</summary>
        public bool BreakOperationsSequence { get; set; }

        /// <summary>True when no message is an error.</summary>
        public bool Success
        {
            get { return !HasErrors; }
        }

        public bool IsError
        {
            get { return HasErrors; }
        }

        public bool HasErrors
        {
            get { return Messages != null && Messages.Any(m => IsErrorSeverity(m.Severity)); }
        }

        /// <summary>The answer of CanExecuteOperation: the bool result, or true when the result is no bool and there is no error.</summary>
        public bool CanExecute
        {
            get { return ResultData is bool b ? b : Success; }
        }

        /// <summary>A successful result with no data and no messages.</summary>
        public static OperationResult Ok(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs);
        }

        /// <summary>One result made of several: the data and arguments of the first, the messages, values and changed fields of all.</summary>
        public static OperationResult Merge(IDataToValuesService dataToValuesService, params OperationResult[] results)
        {
            var parts = (results ?? new OperationResult[0]).Where(r => r != null).ToList();
            if (parts.Count == 0)
                return null;
            var merged = new OperationResult(parts[0].OperationArgs, parts[0].ResultData);
            merged.MergePartialResults(parts[0]);
            foreach (var part in parts.Skip(1))
                merged.Merge(part, dataToValuesService);
            return merged;
        }

        /// <summary>Takes the given values into the values handed on with this result.</summary>
        public void Merge(Dictionary<string, object> resultValues)
        {
            foreach (var value in resultValues ?? new Dictionary<string, object>())
                this[value.Key] = value.Value;
        }

        public void AddMessage(string message, MessageSeverity severity, string xPath = null)
        {
            Messages.Add(new DataFieldMessage(message, xPath, severity));
        }

        public void AddMessages(IEnumerable<string> messages, MessageSeverity severity, string xPath)
        {
            foreach (var message in messages ?? Enumerable.Empty<string>())
                AddMessage(message, severity, xPath);
        }

        public void SetResultValue(string name, object value)
        {
            this[name] = value;
        }

        public void RemoveRedundantValues(params string[] names)
        {
            foreach (var name in names ?? new string[0])
                ResultValues?.Remove(name);
        }

        /// <summary>
        /// Takes the messages, values and flags of another result; its changed fields are also
        /// written into this result's data.
        /// </summary>
        /// <returns>This result.</returns>
        public OperationResult Merge(OperationResult other, IDataToValuesService dataToValuesService)
        {
            MergePartialResults(other);
            if (other?.ChangedData == null || ResultData == null || dataToValuesService == null)
                return this;
            foreach (var change in other.ChangedData)
                dataToValuesService.SetValueByXPath(ResultData, change.Key, change.Value);
            return this;
        }

        /// <summary>Takes the messages, values, changed fields and flags of a partial result; null is ignored.</summary>
        public void MergePartialResults(OperationResult partial)
        {
            if (partial == null)
                return;
            Messages.AddRange(partial.Messages ?? new List<DataFieldMessage>());
            foreach (var value in partial.ResultValues ?? new Dictionary<string, object>())
                if (!ResultValues.ContainsKey(value.Key))
                    ResultValues[value.Key] = value.Value;
            if (partial.ChangedData != null)
            {
                if (ChangedData == null)
                    ChangedData = new Dictionary<string, object>();
                foreach (var change in partial.ChangedData)
                    ChangedData[change.Key] = change.Value;
            }
            BreakOperationsSequence |= partial.BreakOperationsSequence;
            Cancelled |= partial.Cancelled;
            Aborted |= partial.Aborted;
        }

        public static bool IsErrorSeverity(MessageSeverity severity)
        {
            return severity == MessageSeverity.Error || severity == MessageSeverity.ValidationError
                || severity == MessageSeverity.Exception || severity == MessageSeverity.Critical;
        }
    }

    /// <summary>An operation result whose data is typed.</summary>
    public class OperationResult<T> : OperationResult
    {
        public OperationResult(ExecuteOperationArgs operationArgs)
            : base(operationArgs)
        {
        }

        public OperationResult(ExecuteOperationArgs operationArgs, T resultData)
            : base(operationArgs, (object)resultData)
        {
        }

        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity severity)
            : base(operationArgs, message, severity)
        {
        }

        public T Value
        {
            get { return ResultData is T t ? t : default(T); }
            set { ResultData = value; }
        }
    }
}
