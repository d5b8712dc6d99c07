using System.Collections.Generic;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// What is sent to register licences: the installation (target), the licences and the program.
    /// </summary>
    public class RegistrationData
    {
        public TargetInfo TargetInfo { get; set; } = new TargetInfo();

        public LicencesToRegister LicencesToRegister { get; set; } = new LicencesToRegister();

        public RegistrationApplicationInfo ApplicationInfo { get; set; }

        /// <summary>The company the licences are registered to.</summary>
        public RegistrationCompanyData CompanyData { get; set; }
    }

    /// <summary>The company that licences are registered to.</summary>
    public class RegistrationCompanyData
    {
        public string Name { get; set; }

        public string NIP { get; set; }
    }

    /// <summary>
    /// The installation that the licences are registered for.
    /// </summary>
    public class TargetInfo
    {
        public string TargetId { get; set; }
    }

    /// <summary>
    /// The licences to register and the customer they belong to.
    /// </summary>
    public class LicencesToRegister
    {
        public string CustomerNumber { get; set; }

        public List<LicenceToRegister> Items { get; set; } = new List<LicenceToRegister>();
    }

    /// <summary>
    /// A licence to register.
    /// </summary>
    public class LicenceToRegister
    {
        public string LicenceNumber { get; set; }
    }

    /// <summary>
    /// The program that registers the licences.
    /// </summary>
    public class RegistrationApplicationInfo
    {
        public string ApplicationName { get; set; }
    }
}
