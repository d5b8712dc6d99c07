/*
 * Registers this module's version details with the application's module version registry. The
 * constructor adds the module to IModulesContainer. PostInitialize registers straight away, unless
 * the application is still in the ACCEPT_MODULES state. In that case it waits for the
 * EnteredInstance event and registers from that handler. The record holds the fixed GUID, the code
 * "CMF", a display name, the supported module codes, this assembly's version and a list of
 * compatible system versions.
 */
namespace Contacts.Module
{
  using System;
  using System.Reflection;
  using Microsoft.Practices.Prism.Modularity;
  using Microsoft.Practices.Unity;
  using Symfonia.Common.Application;
  using Symfonia.Common.Defs;
  using IModule = Microsoft.Practices.Prism.Modularity.IModule;

  using PrilaDex.Common.Interfaces;
  using PrilaDex.OnlineLicencing.Interfaces;

  using Symfonia.Common.DAL;
  using ForteVersions = Forte.ForteVersions;

  [Module(ModuleName = "ContactManagerRegistrationModule")]
  public class ContactManagerRegistrationModule : IModule, IDeinitializableModule, IPostInitializableModule
  {
    public static readonly string CMF_MODULE_GUID = "{626FA886-030D-4CA7-9A9A-04F919881D5C}";

    #region Constructors

    public ContactManagerRegistrationModule(IUnityContainer container,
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

    #region Public API

    /// <summary>
    /// Read from the assembly of the runtime type, so it follows the built assembly's version
    /// attributes.
    /// </summary>
    public Version AssemblyVersion => GetType().Assembly.GetName().Version;

    #endregion

    public void PostInitialize()
    {
      // While modules are still being accepted the registry is not used yet, so registration is
      // deferred to EnteredInstance.
      if (FApplication.State == ApplicationState.ACCEPT_MODULES)
      {
        FApplication.EnteredInstance += FApplication_EnteredInstance;
        return;
      }

      RegisterModuleVersion();
    }

    #region Private Members

    private readonly IUnityContainer _container;
    private readonly ILicencesAdminApp _licencesAdminApp;

    /// <summary>
    /// Returns a result with an empty name after registering.
    /// </summary>
    private IResult FApplication_EnteredInstance(object sender, EventArgs args)
    {
      RegisterModuleVersion();

      return new CResult("");
    }

    private void RegisterModuleVersion()
    {
      // Each of the nine entries passes the same version constant as both arguments.
      var currentVersion = new IRegisteredModuleVersion[]
      {
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2020_2,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2020_2),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2020_1,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2020_1),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2020,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2020),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2019_1,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2019_1),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2019_a,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2019_a),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2018_2a,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_KIP_2018_2a),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2018_1_a,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2018_1_a),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_Sage50c_2018_1,
          ForteVersions.FForteVersions.SystemVersion_Sage50c_2018_1),
        new CRegisteredModuleVersion(ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2018_a,
          ForteVersions.FForteVersions.SystemVersion_LorvomexERP_2018_a),
      };

      var supportedModules = new System.Collections.Generic.List<string> { "HMF", "FKF" };

      // The registration result goes to CResult.Verify rather than being ignored.
      CResult.Verify(FModulesVersions.RegisterModule(
        new CRegisteredModule(new System.Guid(CMF_MODULE_GUID),
          "CMF", "Contact Manager", true, supportedModules, AssemblyVersion, currentVersion)));
    }

    #endregion
  }
}
