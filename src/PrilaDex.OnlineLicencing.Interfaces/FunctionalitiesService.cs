using System;
using System.Linq;
using PrilaDex.OnlineLicencing.Interfaces.Entities;

namespace PrilaDex.OnlineLicencing.Interfaces
{
    /// <summary>
    /// The functionalities that a module's licence gives: a functionality is available when the
    /// module's licence holds it enabled and not past its date.
    /// </summary>
    public class FunctionalitiesService : IFunctionalitiesService
    {
        private readonly ILicencingManager licencingManager;

        public FunctionalitiesService(ILicencingManager licencingManager)
        {
            this.licencingManager = licencingManager;
        }

        public bool IsModuleFunctionalityAvailable(string moduleLicenceCode, string functionality) =>
            GetModuleFunctionality(moduleLicenceCode, functionality).IsAvailable();

        public ModuleFunctionality GetModuleFunctionality(string moduleLicenceCode, string functionality)
        {
            var found = licencingManager.GetModuleLicence(moduleLicenceCode)?.Functionalities
                .FirstOrDefault(f => string.Equals(f.Code, functionality, StringComparison.OrdinalIgnoreCase));
            var result = new ModuleFunctionality { ModuleCode = moduleLicenceCode, Name = functionality };
            if (found == null)
                return result;
            result.Available = found.Enabled && found.ValidTo >= DateTime.Today;
            foreach (var number in found.Numbers)
                result.Values[number.Name] = number.Value;
            return result;
        }
    }
}
