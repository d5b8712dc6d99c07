using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Symfonia.Common.Defs
{
    /// <summary>
    /// Traces of the core, written to <see cref="System.Diagnostics.Trace"/> as
    /// "[source] level caller: message". A caller's assembly may register its own source name.
    /// </summary>
    public static class FTrace
    {
        private static readonly Dictionary<Assembly, string> _sources = new Dictionary<Assembly, string>();

        public static void RegisterTraceSourceForCaller(string source)
        {
            lock (_sources) _sources[Assembly.GetCallingAssembly()] = source;
        }

        private static void Write(string level, string format, string caller, object[] args, Assembly assembly)
        {
            string source;
            lock (_sources) _sources.TryGetValue(assembly, out source);
            Trace.WriteLine($"[{source ?? "CORE"}] {level} {caller}: {SCTUtility.FormatString(format, args)}");
        }

        public static void TraceDebug(string format, string caller, params object[] args) => Write("DEBUG", format, caller, args, Assembly.GetCallingAssembly());
        public static void TraceInfo(string format, string caller, params object[] args) => Write("INFO", format, caller, args, Assembly.GetCallingAssembly());
        public static void TraceWarning(string format, string caller, params object[] args) => Write("WARNING", format, caller, args, Assembly.GetCallingAssembly());
        public static void TraceError(string format, string caller, params object[] args) => Write("ERROR", format, caller, args, Assembly.GetCallingAssembly());
    }

    /// <summary>A named parameter of a method, checked by <see cref="SCTParamsValidator"/>.</summary>
    public class CParamValidator
    {
        /// <summary>The parameter must not be null.</summary>
        public CParamValidator(string name, object value)
        {
            Name = name;
            Value = value;
            IsValid = value != null && !(value is DBNull);
        }

        /// <summary>The parameter is valid when <paramref name="isValid"/> holds.</summary>
        public CParamValidator(string name, object value, bool isValid)
        {
            Name = name;
            Value = value;
            IsValid = isValid;
        }

        /// <summary>The parameter must equal none of the forbidden values (null included when listed).</summary>
        public CParamValidator(string name, object value, params object[] forbidden)
        {
            Name = name;
            Value = value;
            IsValid = !(forbidden ?? new object[] { null }).Any(f => f == null ? value == null : f.Equals(value));
        }

        public string Name { get; }
        public object Value { get; }
        public bool IsValid { get; }
    }

    public static class SCTParamsValidator
    {
        /// <summary>A result named after the operation, with an error for each required parameter that is null.</summary>
        public static CResult Validate(string operation, params CParamValidator[] parameters)
        {
            var result = new CResult(operation);
            foreach (var p in parameters ?? new CParamValidator[0])
                if (!p.IsValid)
                    result.Add(new ArgumentException(SCTUtility.FormatString("Niepoprawna wartość parametru '{0}' operacji '{1}'.", p.Name, operation), p.Name));
            return result;
        }
    }
}

namespace Symfonia.Common.Defs
{
    /// <summary>Measures the time of a piece of work (used with "using") and traces it when disposed.</summary>
    public sealed class PerformanceMeterScope : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public PerformanceMeterScope(string name) { _name = name; }

        public void Dispose()
        {
            _watch.Stop();
            FTrace.TraceDebug("{0}: {1} ms", "PerformanceMeterScope", _name, _watch.ElapsedMilliseconds);
        }
    }
}
