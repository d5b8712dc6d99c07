using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Records page views of which only a limited number of each kind is kept.
    /// </summary>
    public interface ITelemetryLimitedService
    {
        void TrackLimitedQuantityPageView(string name, int kind, IDictionary<string, string> properties, IDictionary<string, double> metrics = null);

        void TrackTrace(string message, IDictionary<string, string> properties, Enums.TelemetryStrategy strategy);
    }
}
