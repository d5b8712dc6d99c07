using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// Describes the running program for a licence registration.
    /// </summary>
    public interface IApplicationInfoProvider
    {
        RegistrationApplicationInfo GetApplicationInfo();
    }
}
