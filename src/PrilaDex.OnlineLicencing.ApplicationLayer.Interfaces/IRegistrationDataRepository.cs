using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces
{
    /// <summary>
    /// The licence registration data kept by the program: the last one sent, and one in preparation.
    /// </summary>
    public interface IRegistrationDataRepository
    {
        RegistrationData GetRegistrationData();

        RegistrationData GetRegistrationDataTemp();
    }
}
