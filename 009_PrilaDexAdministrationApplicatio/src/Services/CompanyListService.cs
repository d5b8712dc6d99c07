/*
 * Provides the company list and a shutdown sequence through several company-service interfaces.
 * The company lists come from an ICompanyDataListService resolved from the Unity container given
 * to the constructor, so this class passes requests on rather than building lists itself. CloseAll
 * runs a fixed shutdown: it closes the company, then exits the application instance, then closes
 * the session. A private static method builds a module list from the core modules plus named
 * plugin assemblies.
 */
using System.Collections.Generic;
using System.Reflection;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using Symfonia.Common.DAL;

namespace PrilaDex.Administration.ApplicationLayer.Services;

public class CompanyListService : ICompanyServiceExt1, ICompanyService, ICompanyDataListService, IDisconnectCompanyService, ICompanyDataListServiceExt1
{
    #region ICompanyServiceExt1

    /// <summary>
    /// Set only by the constructor that takes a container; the company-list methods resolve their
    /// data service from it.
    /// </summary>
    private readonly IUnityContainer diContainer;

    public IConfiguredDatabaseInfo ConfiguredDatabaseInfo { get; set; }
    private IApplicationInfo applicationInfo;

    /// <summary>
    /// Plain stored value; CloseAll uses its own arguments rather than reading this or OwnerTag.
    /// </summary>
    public string SessionTag
    {
        get => sessionTag;
        set => sessionTag = value;
    }

    private string sessionTag;

    public string OwnerTag
    {
        get => ownerTag;
        set => ownerTag = value;
    }

    private string ownerTag;
    private CResult res = CResult.New(@"Odłączanie firmy");

    /// <summary>
    /// IApplicationInfo is resolved at once, so it must be registered in the container before this
    /// service is built.
    /// </summary>
    public CompanyListService(IUnityContainer container)
    {
        diContainer = container;
        applicationInfo = container.Resolve<IApplicationInfo>();
    }

    public CompanyListService()
    {
    }
    #endregion

    #region IBaseService

    private string appPrefix;

    public void GetSelectedCompany()
    {
    }

    /// <summary>
    /// CloseCompany's result goes through CResult.Verify, while ExitInstance and SessionClose
    /// return their call results directly.
    /// </summary>
    private IResult CloseCompany()
        => CResult.Verify(FCompany.CloseCompany());

    private IResult ExitInstance() => FApplication.ExitInstance();

    private IResult SessionClose(string sessionTag, string ownerTag)
        => FCommonServer.CloseSession(sessionTag, ownerTag);


    /// <summary>
    /// The steps run in this order: close the company, exit the instance, then close the session.
    /// Their returned results are discarded.
    /// </summary>
    public void CloseAll(string sessionTag, string ownerTag)
    {
        CloseCompany();
        ExitInstance();
        SessionClose(sessionTag, ownerTag);
    }

    #endregion

    #region
    public void AddCompany()
    {
    }
    #endregion

    #region Members

    /// <summary>
    /// Core modules come first, followed by six named assemblies added in a fixed order. All are
    /// created with the same true flag.
    /// </summary>
    private static void FModules_ModulesListToLoadCompleting(
        out IEnumerable<IModuleToLoad> modulesToLoad)
    {
        List<IModuleToLoad> list = new();
        // Suffixes for an assembly display name carrying the current core version. Five modules
        // take keytoken1 and the last takes keytoken2.
        var keytoken1 = @", Version = " + SCTUtility.GetCoreVersion() + @", Culture = neutral, PublicKeytoken = 94f0c0fc2739de1f";
        var keytoken2 = @", Version = " + SCTUtility.GetCoreVersion() + @", Culture = neutral, PublicKeytoken = 0caf12c287a8ddfa";

        IList<IModuleToLoad> coreModules;
        // The result of fetching the core modules is passed to CResult.Verify before they are
        // copied into the list.
        CResult.Verify(FModules.GetCoreCMNModulesToLoad(out coreModules));
        list.AddRange(coreModules);
        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Symfonia.Modules.DALPlugin.MSSQL" +
                            keytoken1),
                        true) as IModuleToLoad);
        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Symfonia.Modules.Login" +
                            keytoken1),
                        true) as IModuleToLoad);
        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Symfonia.Modules.Administration" +
                            keytoken1),
                        true) as IModuleToLoad);

        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Symfonia.Modules.About" +
                            keytoken1),
                        true) as IModuleToLoad);

        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Symfonia.Modules.Application.WindowsForms" +
                            keytoken1),
                        true) as IModuleToLoad);

        list.Add(
            new CModuleToLoad(
                        new AssemblyName(@"Forte.Modules.Versions" +
                            keytoken2),
                        true) as IModuleToLoad);

        modulesToLoad = list;
    }
    #endregion

    public bool DisconnectCompany(ICompanyInfo companyInfo)
    {
        return false;
    }

    public bool DisconnectAndDeleteCompany(ICompanyInfo companyInfo)
    {
        return false;
    }

    /// <summary>
    /// The list is supplied by whatever implementation the container returns for
    /// ICompanyDataListService on each call.
    /// </summary>
    public ICollection<ICompanyInfo> GetCompanyInfoCollection()
    {
        var service = diContainer.Resolve<ICompanyDataListService>();
        
        return service.GetCompanyInfoCollection();
    }

    /// <summary>
    /// If the resolved service also implements ICompanyDataListServiceExt1, update is passed to it.
    /// Otherwise update is ignored and the result is the same as the parameterless overload.
    /// </summary>
    public ICollection<ICompanyInfo> GetCompanyInfoCollection(bool update)
    {
        var service = diContainer.Resolve<ICompanyDataListService>();
        if (service is ICompanyDataListServiceExt1 service1)
            return service1.GetCompanyInfoCollection(update);

        return service.GetCompanyInfoCollection();
    }
}
