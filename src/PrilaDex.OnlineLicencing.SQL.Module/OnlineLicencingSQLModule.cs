using PrilaDex.OnlineLicencing.ApplicationLayer.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace PrilaDex.OnlineLicencing.SQL.Module
{
    /// <summary>
    /// The online licencing module of part 022 (its registering module is not in the first commit): it
    /// registers the licence move service, which is internal to the module, for the program to resolve.
    /// </summary>
    [Module(ModuleName = "OnlineLicencingSQLModule")]
    public class OnlineLicencingSQLModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) =>
            containerRegistry.Register(typeof(IMoveLicencesUIService), typeof(MoveLicencesUIService));

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
