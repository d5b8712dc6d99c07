using Accountancies.BusinessServices.DTO;
using Accountancies.BusinessServices.Enums;

namespace Accountancies.Companies.Interfaces.Services
{
    public interface IProcessService
    {
        /// <summary>
        /// Whether the program can work with this version of the module of the product line; the
        /// message tells why not.
        /// </summary>
        bool IsVersionHandledByAccValidation(CompatibilityData compatibilityData, ModuleProductLineEnum productLine, out string message);
    }
}
