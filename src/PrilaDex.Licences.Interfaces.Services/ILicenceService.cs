namespace PrilaDex.Licences.Interfaces.Services
{
    /// <summary>Checks licence numbers and their activation for a company.</summary>
    public interface ILicenceService
    {
        /// <summary>The licence number is well formed.</summary>
        bool IsValid(string licenceNumber);

        /// <summary>The activation code activates the licence number for the company (name and tax id).</summary>
        bool ValidateLicence(string licenceNumber, string activationCode, string companyName, string nip);
    }
}
