/*
 * Hosts the online licensing steps. Initialize and Deinitialize are empty, and the constructor
 * registers the module with IModulesContainer. When online licensing is enabled, PostInitialize
 * resolves an OnlineLicencingSetuper. It records a licence use unless this is the administration
 * app, and then sets up online licensing.
 */
namespace Contacts.Module
{
  using System.Windows;
  using Microsoft.Practices.Prism.Modularity;
  using Microsoft.Practices.Unity;
  using Symfonia.Common.Application;

  using Licencing;
  using PrilaDex.Common.Interfaces;
  using PrilaDex.OnlineLicencing.Interfaces;

  [Module(ModuleName = "ContactManagerLicencingModule")]
  public class ContactManagerLicencingModule : IModule, IDeinitializableModule, IPostInitializableModule
  {
    #region Constructors

    public ContactManagerLicencingModule(IUnityContainer container,
      IModulesContainer modulesContainer,
      ILicencesAdminApp licencesAdminApp)
    {
      _licencesAdminApp = licencesAdminApp;
      _container = container;

      modulesContainer.Register(this);
    }

    #endregion

    #region IModule Members

    public void Deinitialize()
    {
    }

    public void Initialize()
    {
    }

    #endregion

    public void PostInitialize()
    {
      if (FTemporaryOnlineLicencing.Settings.Online)
      {
        var licencingSetuper = _container.Resolve<OnlineLicencingSetuper>();
        if (!_licencesAdminApp.IsAdministrationApp)
          licencingSetuper.RegisterLicenceUse();
        licencingSetuper.SetupOnlineLicencing();
      }
    }

    #region Private Members

    private readonly IUnityContainer _container;
    private readonly ILicencesAdminApp _licencesAdminApp;

    #endregion
  }
}
