using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.OnlineLicencing.Interfaces.Enums;

namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// Gives the licences of the program.
    /// </summary>
    public interface ILicencingManager
    {
        LicenceData GetLicenceData(LicenceSource source);

        Licence GetModuleLicence(string moduleLicenceCode);

        /// <summary>Sends the licence registration to the licence service.</summary>
        void SendRegistration(RegistrationData registrationData);
    }
}
