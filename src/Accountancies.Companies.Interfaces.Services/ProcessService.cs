using System;
using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Enums;
using Forte.ForteVersions;

namespace Accountancies.Companies.Interfaces.Services
{
    /// <summary>
    /// Whether the program works with a module's executable: one that exists, of a release of its
    /// product line no older than the first the program knows (FForteVersions: the ERP line from 2018,
    /// Sage 50c from 2018.1, KIP from 2018.2a; the Symfonia line in any release). A file's version
    /// carries the release as the system versions do: the year less 2000, then ten times the update.
    /// </summary>
    public class ProcessService : IProcessService
    {
        public bool IsVersionHandledByAccValidation(CompatibilityData compatibilityData, ModuleProductLineEnum productLine, out string message)
        {
            var file = compatibilityData.FileVersionInfo;
            if (file == null)
            {
                message = string.Format("Nie wskazano istniejącego pliku programu {0}.", compatibilityData.ModuleShortName);
                return false;
            }

            var lowest = LowestRelease(productLine);
            if (lowest != null && new Version(file.FileMajorPart, file.FileMinorPart) < lowest)
            {
                message = string.Format("Wersja {0}.{1} programu {2} nie jest obsługiwana; wymagana jest wersja co najmniej {3}.{4}.",
                    file.FileMajorPart, file.FileMinorPart, compatibilityData.ModuleShortName, lowest.Major, lowest.Minor);
                return false;
            }

            message = string.Empty;
            return true;
        }

        private static Version LowestRelease(ModuleProductLineEnum productLine)
        {
            switch (productLine)
            {
                case ModuleProductLineEnum.Evnedor:
                    return FForteVersions.SystemVersion_LorvomexERP_2018_a;
                case ModuleProductLineEnum.Symfonia3:
                    return FForteVersions.SystemVersion_Sage50c_2018_1;
                case ModuleProductLineEnum.Kip:
                    return FForteVersions.SystemVersion_LorvomexERP_KIP_2018_2a;
                default:
                    return null;
            }
        }
    }
}
