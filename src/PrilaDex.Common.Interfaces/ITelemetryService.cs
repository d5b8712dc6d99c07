using System.Collections.Generic;

namespace PrilaDex.Common.Interfaces
{
    /// <summary>
    /// Records the use of the program's functions (pages viewed, events) with their properties and
    /// measurements.
    /// </summary>
    public interface ITelemetryService
    {
        void TrackPageView(string name, IDictionary<string, string> properties, IDictionary<string, double> metrics = null);

        void TrackEvent(string name, IDictionary<string, string> properties, IDictionary<string, double> metrics = null);
    }
}
