namespace PrilaDex.Common.Interfaces
{
    public interface ITelemetryService
    {
    }
}
