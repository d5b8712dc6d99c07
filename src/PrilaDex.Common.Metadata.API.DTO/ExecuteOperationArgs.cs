using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Metadata.API.DTO
{
    /// <summary>
    /// The request handed to a data-operation service: which operation, on which data path, with which
    /// data (usually the form's XML document) and which named parameters.
    /// </summary>
    public class ExecuteOperationArgs
    {
        public ExecuteOperationArgs()
        {
            OperationParams = new OperationParamsDictionary();
        }

        public ExecuteOperationArgs(string dataPath, string operationName, object operationParam = null, IDictionary<string, object> operationParams = null)
        {
            DataXPath = dataPath;
            OperationName = operationName;
            Data = operationParam;
            OperationParams = operationParams != null ? new OperationParamsDictionary(operationParams) : new OperationParamsDictionary();
        }

        public string DataXPath { get; set; }

        public string OperationName { get; set; }

        public object Data { get; set; }

        public OperationParamsDictionary OperationParams { get; set; }

        public bool TryGetParam<T>(string name, out T value)
        {
            if (name != null && OperationParams != null && OperationParams.TryGetValue(name, out var raw))
            {
                if (raw is T typed)
                {
                    value = typed;
                    return true;
                }
                if (raw != null && raw is IConvertible)
                {
                    try
                    {
                        var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                        value = (T)Convert.ChangeType(raw, target);
                        return true;
                    }
                    catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
                    {
                    }
                }
            }
            value = default(T);
            return false;
        }

        /// <summary>The parameter as it was set, or null.</summary>
        public object GetParam(string name)
        {
            return name != null && OperationParams != null && OperationParams.TryGetValue(name, out var value) ? value : null;
        }

        public T GetParam<T>(string name)
        {
            return GetParam(name, default(T));
        }

        public T GetParam<T>(string name, T defaultValue)
        {
            return TryGetParam(name, out T value) ? value : defaultValue;
        }

        /// <summary>Reads a flag parameter; a missing one gives the default.</summary>
        public bool TestParam(string name, bool defaultValue = false)
        {
            return GetParam(name, defaultValue);
        }

        /// <summary>Sets a parameter; gives the arguments back, so that calls can follow one another.</summary>
        public ExecuteOperationArgs AddParam(string name, object value)
        {
            if (OperationParams == null)
                OperationParams = new OperationParamsDictionary();
            OperationParams[name] = value;
            return this;
        }

        public virtual ExecuteOperationArgs Clone()
        {
            var clone = (ExecuteOperationArgs)MemberwiseClone();
            clone.OperationParams = OperationParams != null ? new OperationParamsDictionary(OperationParams) : new OperationParamsDictionary();
            return clone;
        }
    }

    /// <summary>
    /// The operation's named parameters; one that was not set reads as null (the handlers read their
    /// optional "IsEdited" and "ExecutionPriority" so).
    /// </summary>
    public class OperationParamsDictionary : Dictionary<string, object>
    {
        public OperationParamsDictionary()
        {
        }

        public OperationParamsDictionary(IDictionary<string, object> parameters) : base(parameters)
        {
        }

        public new object this[string name]
        {
            get { return TryGetValue(name, out var value) ? value : null; }
            set { base[name] = value; }
        }
    }
}
