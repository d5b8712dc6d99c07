using System.Configuration;
using PrilaDex.App.Interfaces;

namespace PrilaDex.Handel.Interfaces
{
    /// <summary>
    /// The trade module's code (the program's main module) and its licence code (the
    /// "ModuleLicenceCode" setting).
    /// </summary>
    public class ModuleLicenceCodeProvider : IModuleLicenceCodeProvider
    {
        private readonly IApplicationInfo applicationInfo;

        public ModuleLicenceCodeProvider(IApplicationInfo applicationInfo)
        {
            this.applicationInfo = applicationInfo;
        }

        public string ModuleCode => applicationInfo.ModuleCode;

        public string ModuleLicenceCode => ConfigurationManager.AppSettings["ModuleLicenceCode"];
    }
}
