using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;

namespace PrilaDex.OnlineLicencing.ApplicationLayer
{
    /// <summary>The tools' check that the licence switch hands to ExternalLicenceConfiguration; no member of it is called.</summary>
    public class PowerToysValidator : IPowerToysValidator
    {
    }
}
