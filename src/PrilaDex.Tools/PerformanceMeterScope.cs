using System;
using System.Diagnostics;

namespace PrilaDex.Tools
{
    /// <summary>
    /// Measures how long the code inside a using block takes and writes the operation's name with
    /// the elapsed milliseconds to the trace when the scope ends.
    /// </summary>
    public sealed class PerformanceMeterScope : IDisposable
    {
        private readonly string operationName;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        public PerformanceMeterScope(string operationName)
        {
            this.operationName = operationName;
        }

        public void Dispose()
        {
            stopwatch.Stop();
            Trace.WriteLine($"{operationName}: {stopwatch.ElapsedMilliseconds} ms", "Performance");
        }
    }
}
