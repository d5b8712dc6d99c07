using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>The cryptography that the licence switch hands to DatabaseConfigurationService (which keeps its values as they are); no member of it is called.</summary>
    public class CryptographyService : ICryptographyService
    {
    }
}
