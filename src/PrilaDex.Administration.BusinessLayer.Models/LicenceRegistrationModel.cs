using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>Whether licences are registered with the new company, and what is sent to register them.</summary>
    public class LicenceRegistrationModel
    {
        public bool IsRegistrationEnabled { get; set; }

        public RegistrationData RegistrationData { get; set; }
    }
}
