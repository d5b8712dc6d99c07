/*
 * Sets up the contacts module when Prism loads it. Initialize registers service and repository
 * types in the shared Unity container, hooks session start, adds a "-" item to the file menu and
 * copies offer templates into a configured folder. The cache path is set in two event steps.
 * Opening a session subscribes FApplicationEnteredInstance. Entering an instance then points the
 * database context's views cache at a shared app-data folder, but only if that folder grants the
 * current user read and write access.
 */
namespace Contacts.Module
{
  using System;
  using System.Diagnostics;
  using System.Linq;
  using System.Windows.Controls;
  using Microsoft.Practices.Prism.Modularity;
  using Microsoft.Practices.Unity;

  using Interfaces.ApplicationServices;
  using Interfaces.Managers;
  using Interfaces.Repositories;
  using Interfaces.ViewsInterfaces;
  using PrilaDex.App.Interfaces;

  using ContactManager.Services;
  using PrilaDex.ContactManager.Services;
  using IDepartmentRepository = PrilaDex.Handel.Interfaces.Repositories.Departments.IDepartmentRepository;
  using DepartmentRepository = PrilaDex.Handel.Dal.Repositories.DepartmentRepository;
  using ICountryRepository = PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.ICountryRepository;
  using CountryRepository = PrilaDex.Handel.Dal.Repositories.CountryRepository;

  /// <summary>
  /// ModuleDependency makes Prism initialize ContactManagerLicencingModule before this module.
  /// </summary>
  [Module(ModuleName = "ContactManagerBaseModule")]
  [ModuleDependency("ContactManagerLicencingModule")]
  public class ContactManagerBaseModule : IModule
  {
    #region Constructors

    public ContactManagerBaseModule(IUnityContainer container, IShellNavigator shellNavigator)
    {
      _container = container;
      _shellNavigator = shellNavigator;
    }

    #endregion

    #region IModule Members

    public void Initialize()
    {
      // Runs first, so the type mappings already exist before anything this method triggers
      // resolves them.
      ConfigureContainer();

      // The entered-instance handler is attached only once a session has opened, not at module
      // load.
      Symfonia.Common.Defs.FCommonServer.SessionOpened += FCommonServerSessionOpened;

      _shellNavigator.AddMenuItem("MenuFile", new MenuItem { Header = "-" });

      MoveOfferTemplateToConfigPath();
    }

    private void FCommonServerSessionOpened(object sender, Symfonia.Common.Defs.SessionArgs e)
    {
      Symfonia.Common.Application.FApplication.EnteredInstance +=
        FApplicationEnteredInstance;
    }

    /// <summary>
    /// Always returns the same result object. A folder without write access only leaves
    /// ViewsCacheFilePath at its previous value.
    /// </summary>
    private Symfonia.Common.Defs.IResult FApplicationEnteredInstance(object sender,
      EventArgs e)
    {
      var result =
        new Symfonia.Common.Defs.CResult("ContactManagerBaseModule.FApplicationEnteredInstance");

      var appPath =
        Symfonia.Common.Defs.FEnvironment.Paths.AllUsersAppDataPathWithCommons;
      if (CheckWritePermissionForDirectory(appPath))
        DAL.ContactsDbContext.ViewsCacheFilePath =
          System.IO.Path.Combine(appPath, "DBViewsCacheCM.xml");

      return result;
    }

    /// <summary>
    /// Creates the folder if it is missing, then walks its access rules in order. The first rule
    /// that names the current user or one of their groups, and carries both a write and a read
    /// right, decides the answer: Deny gives false, Allow gives true. For example, a group rule
    /// with only Read is skipped, and a following user rule allowing FullControl returns true.
    /// Gives false if no rule matches or anything throws.
    /// </summary>
    private bool CheckWritePermissionForDirectory(string directory)
    {
      try
      {
        if (!System.IO.Directory.Exists(directory))
          System.IO.Directory.CreateDirectory(directory);

        // Inherited rules are included, and identities come back as SIDs so they can be compared
        // with the user's SID string and group SIDs.
        var rules = System.IO.Directory.GetAccessControl(directory).GetAccessRules(true, true,
          typeof(System.Security.Principal.SecurityIdentifier));
        var currentUser = System.Security.Principal.WindowsIdentity.GetCurrent();

        foreach (System.Security.AccessControl.FileSystemAccessRule rule in rules)
        {
          if (rule.IdentityReference.ToString() != currentUser.User.Value &&
              !currentUser.Groups.Contains(rule.IdentityReference))
            continue;

          var fileSystemRights = rule.FileSystemRights;
          var writableRule = fileSystemRights.HasFlag(
                               System.Security.AccessControl.FileSystemRights.Write) ||
                             fileSystemRights.HasFlag(System.Security.AccessControl
                               .FileSystemRights.WriteAttributes) ||
                             fileSystemRights.HasFlag(System.Security.AccessControl
                               .FileSystemRights.WriteData);
          var readableRule = fileSystemRights.HasFlag(System.Security
                               .AccessControl.FileSystemRights.Read) ||
                             fileSystemRights.HasFlag(System.Security.AccessControl
                               .FileSystemRights.ReadAttributes) ||
                             fileSystemRights.HasFlag(System.Security.AccessControl
                               .FileSystemRights.ReadData);
          // A rule missing either side is ignored even when it is a Deny, so a Deny on Write alone
          // does not end the loop.
          if (!writableRule || !readableRule)
            continue;

          if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Deny)
            return false;
          if (rule.AccessControlType == System.Security.AccessControl.AccessControlType.Allow)
            return true;
        }
      }
      catch (Exception ex)
      {
        // Errors are only traced; control falls through to the false result.
        Trace.TraceError(
          $"ContactManagerBaseModule.CheckWritePermissionForDirectory({directory})\n{ex.Message}");
      }

      // Also reached when no rule applies to the user.
      return false;
    }

    /// <summary>
    /// Copies each file from the Szablon\Oferty folder under the application base directory into
    /// the folder named by the OfferReportTemplatePath setting, after expanding environment
    /// variables. The source files stay where they are. Nothing happens when the source folder is
    /// missing or the setting is blank.
    /// </summary>
    private void MoveOfferTemplateToConfigPath()
    {
      const string offerFolderName = "Szablon\\Oferty";

      var source = new System.IO.DirectoryInfo(System.IO.Path.Combine(
        AppDomain.CurrentDomain.BaseDirectory, offerFolderName));
      if (!source.Exists)
        return;

      if (string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings.Get(
            "OfferReportTemplatePath")))
        return;

      var target =
        new System.IO.DirectoryInfo(
          Environment.ExpandEnvironmentVariables(System.Configuration.ConfigurationManager
            .AppSettings.Get("OfferReportTemplatePath")));
      var sourceFiles = source.GetFiles();
      // The target folder is created only when there is at least one file to copy.
      if (sourceFiles.Count() > 0 && !target.Exists)
        target.Create();

      foreach (var sourceFile in sourceFiles)
      {
        try
        {
          var targetFile =
            new System.IO.FileInfo(System.IO.Path.Combine(target.FullName, sourceFile.Name));
          // Copies when the target is missing or older. For example, a source written at 10:00
          // replaces a target written at 09:00, while equal times are skipped.
          if (!targetFile.Exists ||
              System.IO.File.GetLastWriteTime(targetFile.FullName) <
              System.IO.File.GetLastWriteTime(sourceFile.FullName))
          {
            System.IO.File.Copy(sourceFile.FullName, targetFile.FullName, true);
            // Clears attributes such as read-only that File.Copy carries over, which would make a
            // later overwriting copy fail.
            System.IO.File.SetAttributes(targetFile.FullName, System.IO.FileAttributes.Normal);
          }
        }
        catch (Exception ex)
        {
          // The try sits inside the loop, so a failing file is traced and the remaining files are
          // still copied.
          Trace.TraceError(
            $"ContactManagerBaseModule.MoveOfferTemplateToConfigPath()\n{ex.Message}");
        }
      }
    }

    /// <summary>
    /// Only IStatusBarItemsAdder is a container-wide singleton. The other mappings use Unity's
    /// default transient lifetime, so each resolve creates a new instance.
    /// </summary>
    private void ConfigureContainer()
    {
      _container.RegisterType<IStatusBarItemsAdder, ViewLayer.StatusBarItemsAdder>(
        new ContainerControlledLifetimeManager());
      _container.RegisterType<IApplicationConfigManager, ApplicationConfigManager>();
      _container.RegisterType<IAttachmentOperationsRepository,
        DAL.Repositories.AttachmentOperationsRepository>();
      _container.RegisterType<IProvinceService, ProvinceService>();
      _container.RegisterType<IContractorService, ContractorService>();
      _container.RegisterType<ITownService, TownService>();
      _container.RegisterType<IUsersService, UserService>();
      _container.RegisterType<IDepartmentService,
        ApplicationLayer.ApplicationServices.DepartmentApplicationService>();
      _container.RegisterType<IDepartmentRepository, DepartmentRepository>();
      _container.RegisterType<ICountryService, CountryService>();
      _container.RegisterType<IModulePermissionManager, ModulePermissionManager>();
      _container.RegisterType<IAppContextManager, AppContextManager>();
      _container.RegisterType<IUserRepository, UserRepository>();
      _container.RegisterType<ICountryRepository, CountryRepository>();
      _container.RegisterType<ICurrencyManager, CurrencyManager>();
    }

    #endregion

    #region Private Members

    private readonly IUnityContainer _container;
    private readonly IShellNavigator _shellNavigator;

    #endregion
  }
}
