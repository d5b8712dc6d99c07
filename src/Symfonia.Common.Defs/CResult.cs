using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// The result of a named operation: a tree of subresults with their errors, warnings and
    /// messages. It succeeds while no error stands in it or in any subresult.
    /// </summary>
    public class CResult : IResult
    {
        private readonly List<Exception> _exceptions = new List<Exception>();
        private readonly List<IResult> _subresults = new List<IResult>();
        private readonly List<string> _infos = new List<string>();

        /// <summary>Values the operation hands back to its caller beside its outcome, by name.</summary>
        public Dictionary<string, object> ResultData { get; } = new Dictionary<string, object>();

        public CResult() : this(string.Empty) { }

        public CResult(string name) { Name = name ?? string.Empty; }

        public CResult(IResult result) : this(result?.Name) { if (result != null) Add(result); }

        public static CResult New(string name) => new CResult(name);

        /// <summary>Throws a <see cref="BadResultException"/> when the result holds an error; else hands it back.</summary>
        public static IResult Verify(IResult result)
        {
            if (result != null && result.Error) throw new BadResultException(result);
            return result;
        }

        public string Name { get; }

        /// <summary>The name of the operation with how it ended, for logs.</summary>
        public string FinishedOperationDescription
            => Name + (Success ? " - zakończono" : " - błąd: " + ToStringShort());

        public bool Error => _exceptions.Any(e => !(e is SCTWarning)) || _subresults.Any(r => r.Error);

        public bool Success => !Error;

        public Exception[] Exceptions => _exceptions.ToArray();

        /// <summary>The warnings of this result and of its subresults.</summary>
        public Exception[] Warnings => GetWarnings(true, typeof(SCTWarning));

        public EResultStatus State => Error ? EResultStatus.Error : Warnings.Length > 0 ? EResultStatus.Warning : EResultStatus.Success;

        public IResult[] Subresults => _subresults.ToArray();

        /// <summary>The messages of this result and its subresults, then those of its errors.</summary>
        public string[] UsersInfos
        {
            get
            {
                var infos = new List<string>(_infos);
                infos.AddRange(_exceptions.Select(e => e.Message));
                foreach (var sub in _subresults) infos.AddRange(sub.UsersInfos);
                return infos.ToArray();
            }
        }

        public IResult Add(IResult result)
        {
            if (result != null && !ReferenceEquals(result, this)) _subresults.Add(result);
            return this;
        }

        public IResult Add(Exception exception)
        {
            if (exception != null) _exceptions.Add(exception);
            return this;
        }

        /// <summary>Adds a result or an exception; any other value is handed back unchanged.</summary>
        public object Add(object value)
        {
            switch (value)
            {
                case IResult r: return Add(r);
                case Exception e: return Add(e);
                default: return value;
            }
        }

        public IResult AddAndVerify(IResult result)
        {
            Add(result);
            Verify(result);
            return this;
        }

        /// <summary>Adds the error and throws it at once.</summary>
        public IResult AddAndVerify(Exception exception)
        {
            Add(exception);
            Verify(this);
            return this;
        }

        /// <summary>Drops the messages added to this result and to its subresults (errors stay).</summary>
        public void ClearUsersInfos()
        {
            _infos.Clear();
            foreach (var sub in _subresults.OfType<CResult>()) sub.ClearUsersInfos();
        }

        public IResult AddInfo(string info)
        {
            if (!string.IsNullOrEmpty(info)) _infos.Add(info);
            return this;
        }

        /// <summary>Adds the subresult and hands it back, so that the caller checks it alone.</summary>
        public IResult Check(IResult result)
        {
            Add(result);
            return result ?? new CResult(Name);
        }

        public IResult CheckAndVerify(IResult result)
        {
            Check(result);
            Verify(result);
            return result;
        }

        public void Verify() => Verify(this);

        /// <summary>A result is true when it holds no error.</summary>
        public static bool operator true(CResult result) => result != null && result.Success;

        public static bool operator false(CResult result) => result == null || result.Error;

        public static bool operator !(CResult result) => result == null || result.Error;

        public T[] GetErrors<T>(bool recursive) where T : Exception => GetErrors(recursive, typeof(T)).OfType<T>().ToArray();

        public Exception[] GetErrors() => GetErrors(true);

        public Exception[] GetErrors(bool recursive) => GetErrors(recursive, typeof(Exception));

        public Exception[] GetErrors(bool recursive, Type type)
            => Collect(recursive, e => !(e is SCTWarning) && (type == null || type.IsInstanceOfType(e)));

        public Exception[] GetWarnings(bool recursive, Type type)
            => Collect(recursive, e => e is SCTWarning && (type == null || type.IsInstanceOfType(e)));

        private Exception[] Collect(bool recursive, Func<Exception, bool> which)
        {
            var found = _exceptions.Where(which).ToList();
            if (recursive)
                foreach (var sub in _subresults)
                    found.AddRange(sub.GetErrors(true, typeof(Exception)).Concat(sub.GetWarnings(true, typeof(Exception))).Where(which));
            return found.ToArray();
        }

        /// <summary>Removes the given errors from this result and its subresults; true when any was removed.</summary>
        public bool RemoveError(params Exception[] errors) => Remove(errors);

        public bool RemoveWarning(params Exception[] warnings) => Remove(warnings);

        private bool Remove(Exception[] items)
        {
            bool removed = false;
            if (items == null) return false;
            foreach (var e in items)
                removed |= _exceptions.Remove(e);
            foreach (var sub in _subresults)
                removed |= sub.RemoveError(items);
            return removed;
        }

        public string[] GetUsersInfos(string prefix = null) => UsersInfos.Select(i => (prefix ?? string.Empty) + i).ToArray();

        public string ToStringShort() => string.Join(Environment.NewLine, UsersInfos.Where(i => !string.IsNullOrEmpty(i)));

        public override string ToString()
            => (Success ? "OK" : "ERROR") + (Name.Length > 0 ? " " + Name : string.Empty)
               + (UsersInfos.Length > 0 ? ": " + ToStringShort() : string.Empty);
    }

    /// <summary>Thrown by <see cref="CResult.Verify(IResult)"/> for a result that holds an error.</summary>
    public class BadResultException : Exception
    {
        public BadResultException(IResult result)
            : base(result.ToStringShort(), result.GetErrors(true).FirstOrDefault())
        {
            Result = result;
        }

        public IResult Result { get; }
    }

    /// <summary>A warning: kept in a result beside its errors, it does not make it fail.</summary>
    [Serializable]
    public class SCTWarning : Exception
    {
        public SCTWarning(string message) : base(message) { }
        public SCTWarning(string message, params object[] parameters) : base(SCTUtility.FormatString(message, parameters)) { }
        public SCTWarning(string message, Exception inner) : base(message, inner) { }
        protected SCTWarning(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class SCTException : Exception
    {
        public SCTException() { }
        public SCTException(string message) : base(message) { }
        public SCTException(string message, params object[] parameters) : base(SCTUtility.FormatString(message, parameters)) { }
        public SCTException(string message, Exception inner) : base(message, inner) { }
        public SCTException(Exception inner, string message) : base(message, inner) { }
        protected SCTException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
