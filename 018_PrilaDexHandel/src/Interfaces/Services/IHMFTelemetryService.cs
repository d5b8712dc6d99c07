/*
 * Declares one call that collects and sends telemetry, returning a bool.
 */
namespace PrilaDex.Handel.Interfaces.Services
{
    public interface IHMFTelemetryService
    {
        bool CollectAndSendTelemetry();
    }
}
