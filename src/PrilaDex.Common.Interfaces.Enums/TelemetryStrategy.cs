namespace PrilaDex.Common.Interfaces.Enums
{
    /// <summary>What of a trace is sent to telemetry.</summary>
    public enum TelemetryStrategy
    {
        /// <summary>The message and its properties only.</summary>
        OnlyMessage,
    }
}
