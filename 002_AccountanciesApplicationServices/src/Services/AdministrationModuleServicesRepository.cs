/*
 * Creates and owns the per-product-line administration services, starts their initialization in
 * parallel and merges joined-company lists from all of them. Initialize builds the services and
 * runs each one's Initialize on its own task, optionally waiting; GetService initializes lazily on
 * first use and looks a service up by line; GetJoinedCompanies queries the three lines
 * concurrently into one shared list. Dispose goes through Deinitialize, which disposes every
 * service and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Accountancies.BusinessServices.Enums;
using Accountancies.Interfaces.ApplicationModules;
using Accountancies.Interfaces.Repositories;
using Accountancies.Interfaces.Services;
using Companies.ApplicationServices.Services;
using Accountancies.Companies.Interfaces.Services;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.Accountancies.ComponentERP.Data;
using PrilaDex.Common.Interfaces.Cryptography;

namespace Accountancies.ApplicationServices.Services
{
    /// <summary>
    /// Holds one administration service per product line (Evnedor, Symfonia3, Kip); the list is
    /// null until Initialize and again after Deinitialize.
    /// </summary>
    public class AdministrationModuleServicesRepository : IAdministrationModuleServicesRepository, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Dependencies are stored and passed unchanged to every service that Initialize creates.
        /// </summary>
        public AdministrationModuleServicesRepository(ITaskServiceERP taskService,
            IApplicationModuleService applicationModuleService, ILoggerFacade loggerFacade,
            ISymmetricCryptographyService cryptoService)
        {
            TaskService = taskService;
            ApplicationModuleService = applicationModuleService;
            LoggerFacade = loggerFacade;
            CryptoService = cryptoService;
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            Deinitialize();
        }

        public void Initialize(bool fullInitialize, bool synchronize)
        {
            // Services from an earlier call are not disposed here; call Deinitialize first to
            // release them before re-initializing.
            AdministrationModuleServices = new List<AdministrationModuleService>();
            AdministrationModuleServices.Add(new AdministrationModuleService(
                TaskService, ApplicationModuleService, LoggerFacade, CryptoService, ModuleProductLineEnum.Evnedor));
            AdministrationModuleServices.Add(new AdministrationModuleService(
                TaskService, ApplicationModuleService, LoggerFacade, CryptoService, ModuleProductLineEnum.Symfonia3));
            AdministrationModuleServices.Add(new AdministrationModuleService(
                TaskService, ApplicationModuleService, LoggerFacade, CryptoService, ModuleProductLineEnum.Kip));

            // Tasks are started in the order Evnedor, Symfonia3, Kip, but they run concurrently
            // and finish in no fixed order.
            var tasks = new Task[AdministrationModuleServices.Count];
            for (var i = 0; i < AdministrationModuleServices.Count; i++)
            {
                // Copying into a local gives each lambda its own service; a lambda reading
                // ElementAt(i) could run after the loop, see i == 3 and throw.
                var service = AdministrationModuleServices.ElementAt(i);
                tasks[i] = Task.Factory.StartNew(() => { service.Initialize(fullInitialize); });
            }

            // With synchronize false, Initialize returns at once and services may still be
            // initializing when handed out; with true, a failed service makes WaitAll throw
            // AggregateException.
            if (synchronize)
                Task.WaitAll(tasks);
        }

        public void Deinitialize()
        {
            // The null check lets Deinitialize and Dispose be called repeatedly without doing work
            // twice.
            if (AdministrationModuleServices == null)
                return;

            // The empty using block exists only to dispose each service at its end.
            foreach (var i in AdministrationModuleServices)
                using (i)
                {
                }

            AdministrationModuleServices = null;
        }

        public IAdministrationModuleService GetService(ModuleProductLineEnum productLine)
        {
            // First access after construction or Deinitialize initializes synchronously, without
            // full initialization.
            if (AdministrationModuleServices == null)
                Initialize(false, true);

            // Only Evnedor, Symfonia3 and Kip are registered; any other line is logged at high
            // priority and throws.
            var service = AdministrationModuleServices.FirstOrDefault(i => i.ProductLine == productLine);
            if (service == null)
            {
                var message = $"Serwis administracyjny nie obsługuje {productLine.GetDescription()}.";
                LoggerFacade.Log(message, Category.Exception, Priority.High);
                throw new Exception(message);
            }

            return service;
        }

        public void GetJoinedCompanies(bool getExtendedCompanyData, bool tryEnterCompany,
            out List<JoinedCompanyInfo> joinedCompanies, bool clearCache)
        {
            // The out list is created first and shared by the three tasks, which append to it
            // under a lock.
            joinedCompanies = new List<JoinedCompanyInfo>();
            var tasks = new[]
            {
                GetJoinedCompaniesTask(ModuleProductLineEnum.Evnedor,
                    getExtendedCompanyData, tryEnterCompany, joinedCompanies, clearCache),
                GetJoinedCompaniesTask(ModuleProductLineEnum.Symfonia3,
                    getExtendedCompanyData, tryEnterCompany, joinedCompanies, clearCache),
                GetJoinedCompaniesTask(ModuleProductLineEnum.Kip,
                    getExtendedCompanyData, tryEnterCompany, joinedCompanies, clearCache)
            };
            // WaitAll does not throw for a failed line, because each task catches and logs its own
            // exception; that line's companies are simply absent.
            Task.WaitAll(tasks);
        }

        #endregion

        #region Private methos

        private Task GetJoinedCompaniesTask(ModuleProductLineEnum productLine,
            bool getExtendedCompanyData, bool tryEnterCompany, List<JoinedCompanyInfo> allJoinedCompanies, bool clearCache)
        {
            var task = new Task(() =>
            {
                try
                {
                    List<JoinedCompanyInfo> joinedCompanies;
                    var adminParameters = new AdministrationParameters(null);
                    GetService(productLine).GetJoinedCompanies(
                        adminParameters, getExtendedCompanyData, tryEnterCompany, out joinedCompanies, clearCache);
                    // Locking the shared list serializes AddRange from the three tasks, since List
                    // is not thread-safe.
                    lock (allJoinedCompanies)
                        allJoinedCompanies.AddRange(joinedCompanies);
                }
                catch (Exception ex)
                {
                    LoggerFacade.Log(ex.ToString(), Category.Exception, Priority.High);
                }
            });
            task.Start();
            return task;
        }

        #endregion

        #region Fields

        private ITaskServiceERP TaskService;
        private IApplicationModuleService ApplicationModuleService;
        private List<AdministrationModuleService> AdministrationModuleServices;
        private ILoggerFacade LoggerFacade;
        private ISymmetricCryptographyService CryptoService;

        #endregion
    }
}
