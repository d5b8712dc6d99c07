/*
 * Declares collection of one telemetry task's data as a string-to-string dictionary.
 */
using PrilaDex.Handel.Interfaces.DTO.Telemetry;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Repositories.Telemetry
{
    public interface ITelemetryDataRepository
    {
        Dictionary<string, string> CollectTaskData(TelemetryTask task);
    }
}
