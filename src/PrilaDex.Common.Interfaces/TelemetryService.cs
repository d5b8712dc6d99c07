/*
 * Every call of either interface becomes one trace line in the Telemetry category through Write.
 * Only the name and the properties reach the trace.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PrilaDex.Common.Interfaces.Enums;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Records the use of the program's functions in the program's trace (no telemetry service is
    /// here to send them to).
    /// </summary>
    public class TelemetryService : ITelemetryService, ITelemetryLimitedService
    {
        public void TrackPageView(string name, IDictionary<string, string> properties, IDictionary<string, double> metrics = null)
            => Write("PageView", name, properties);

        public void TrackEvent(string name, IDictionary<string, string> properties, IDictionary<string, double> metrics = null)
            => Write("Event", name, properties);

        /// <summary>
        /// Written with the kind PageView, so a limited page view shows in the trace just like one
        /// from TrackPageView.
        /// </summary>
        public void TrackLimitedQuantityPageView(string name, int kind, IDictionary<string, string> properties, IDictionary<string, double> metrics = null)
            => Write("PageView", name, properties);

        public void TrackTrace(string message, IDictionary<string, string> properties, TelemetryStrategy strategy)
            => Write("Trace", message, properties);

        /// <summary>
        /// Example: Write("Event", "Save", {a=1, b=2}) writes "Event: Save a=1, b=2". Null
        /// properties are swapped for an empty dictionary, giving "Event: Save " with nothing after
        /// the space.
        /// </summary>
        private static void Write(string kind, string name, IDictionary<string, string> properties)
            => Trace.WriteLine($"{kind}: {name} " + string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)), "Telemetry");
    }
}
