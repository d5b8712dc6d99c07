using System.Collections.Generic;
using System.Linq;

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

        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity severity)
            : this(operationArgs)
        {
            Messages.Add(new DataFieldMessage(message, null, severity));
        }

        public OperationResult(ExecuteOperationArgs operationArgs, string message, MessageSeverity severity, object resultData)
            : this(operationArgs, message, severity)
        {
            ResultData = resultData;
        }

        public OperationResult(ExecuteOperationArgs operationArgs, IEnumerable<DataFieldMessage> messages)
            : this(operationArgs)
        {
            if (messages != null)
                Messages.AddRange(messages);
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

        public void AddMessage(string message, MessageSeverity severity, string xPath = null)
        {
            Messages.Add(new DataFieldMessage(message, xPath, severity));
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
