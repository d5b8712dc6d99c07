using System;
using System.Collections.Generic;
using Symfonia.Common.Application;

namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    /// <summary>
    /// The functionalities in use: a module's functionality is in use where the module's licence gives it
    /// (IFunctionalitiesService); with online licensing, only once the module has registered its use (as 003's
    /// licencing module registers "CMF" "Main"). No licence, no use.
    /// </summary>
    public class FunctionalitiesUseManager : IFunctionalitiesUseManager
    {
        private readonly IFunctionalitiesService functionalitiesService;
        private readonly HashSet<string> registered = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public FunctionalitiesUseManager(IFunctionalitiesService functionalitiesService)
        {
            this.functionalitiesService = functionalitiesService;
        }

        public void RegisterModuleFunctionalityUse(string moduleCode, string functionalityCode)
        {
            lock (registered)
                registered.Add(moduleCode + "/" + functionalityCode);
        }

        public bool IsModuleFunctionalityInUse(string moduleCode, string functionalityCode)
        {
            if (!functionalitiesService.IsModuleFunctionalityAvailable(moduleCode, functionalityCode))
                return false;
            lock (registered)
                return !FTemporaryOnlineLicencing.Settings.Online || registered.Contains(moduleCode + "/" + functionalityCode);
        }
    }
}
