/*
 * One scheduled telemetry task. It holds its name, track name, type and data, a repeat interval in
 * days, and a last execution date and count, both of which are nullable.
 */
using System;

namespace PrilaDex.Handel.Interfaces.DTO.Telemetry
{
    public class TelemetryTask
    {
        public int Id { get; set; }
        public string TaskName { get; set; }
        public string TelemetryTrackName { get; set; }
        public int ExecutionIntervalDays { get; set; }
        public string TaskType { get; set; }
        public string TaskData { get; set; }
        public DateTime? ExecutionDate { get; set; }
        public int? ExecutionCount { get; set; }
    }
}
