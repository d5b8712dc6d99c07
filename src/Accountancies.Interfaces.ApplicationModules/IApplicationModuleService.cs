using System.Collections.Generic;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Enums;

namespace Accountancies.Interfaces.ApplicationModules
{
    /// <summary>
    /// The configured modules keyed by module key ("SymfoniaErp_FKF"): loaded, saved, and found
    /// on this machine.
    /// </summary>
    public interface IApplicationModuleService
    {
        Dictionary<string, ApplicationModuleDto> Load();

        void Save(Dictionary<string, ApplicationModuleDto> applicationModules);

        Dictionary<string, ApplicationModuleDto> ScanForExecutables(ModuleProductLineEnum productLine = ModuleProductLineEnum.All);

        /// <summary>
        /// The administration module of the product line, keyed like the others.
        /// </summary>
        Dictionary<string, ApplicationModuleDto> ScanForAdministrationService(ModuleProductLineEnum productLine);
    }
}
