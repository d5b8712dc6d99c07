/*
 * Ties the contacts module into online licensing. RegisterLicenceUse records that module code
 * "CMF" uses its main functionality. SetupOnlineLicencing maps seven operation identifiers onto
 * the "CMF"/"Main" functionality permission. The class keeps no state of its own beyond the five
 * injected services, and all work goes through them. SetupOnlineLicencing registers nothing unless
 * the global temporary online-licencing setting is switched on.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;

namespace Contacts.Module.Licencing
{
    public class OnlineLicencingSetuper
    {
        private IApplicationInfo applicationInfo;
        private IFunctionalityPermissionsProvider functionalityPermissionsProvider;
        private ILicencingManager licencingManager;
        private IOperationIdFromStringDecoder operationIdFromStringDecoder;
        private IFunctionalitiesUseManager functionalitiesUseManager;

        /// <summary>
        /// Only stores the services; nothing is registered until one of the two public methods is
        /// called.
        /// </summary>
        public OnlineLicencingSetuper(IFunctionalityPermissionsProvider functionalityPermissionsProvider, IApplicationInfo applicationInfo, ILicencingManager licencingManager, IOperationIdFromStringDecoder operationIdFromStringDecoder, IFunctionalitiesUseManager functionalitiesUseManager)
        {
            this.applicationInfo = applicationInfo;
            this.licencingManager = licencingManager;
            this.functionalityPermissionsProvider = functionalityPermissionsProvider;
            this.operationIdFromStringDecoder = operationIdFromStringDecoder;
            this.functionalitiesUseManager = functionalitiesUseManager;
        }

        public void RegisterLicenceUse()
        {
            var listOfUsedFunc = new Dictionary<string, IList<string>>();
            listOfUsedFunc.Add("CMF", new[] { FunctionalityUse.MainFunctionalityCode });
            // Passes the module code and FunctionalityUse.MainFunctionalityCode to the use
            // manager; each call of this method hands the same pair to the manager again.
            functionalitiesUseManager.RegisterModuleFunctionalityUse("CMF", FunctionalityUse.MainFunctionalityCode);
        }

        public void SetupOnlineLicencing()
        {
            // Reads a static application-wide setting rather than an injected service, so the
            // outcome depends on global settings at call time; when Online is false the method
            // returns before any relation is registered.
            if (!Symfonia.Common.Application.FTemporaryOnlineLicencing.Settings.Online)
            {
                return;
            }
            // Each string is decoded into an OperationId and only its Id is kept; the Id is
            // registered right after decoding, so one variable can be reused for all seven
            // operations.
            OperationId operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1000','SymfoniaERP':'366F1C71-45E3-44F4-AD21-3208913D281E'}");
            // Every relation pairs the same "CMF"/"Main" functionality with a different operation
            // Id; only the decoded string changes between the seven calls.
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1040','SymfoniaERP':'CMF1040'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1010','SymfoniaERP':'CMF1010'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            // This is the same operation string that the list sources check in
            // HasAccessToAllContacts.
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1000','SymfoniaERP':'CMF1000'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1020','SymfoniaERP':'CMF1020'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1030','SymfoniaERP':'CMF1030'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
            operationId = operationIdFromStringDecoder.Decode("{'Symfonia':'1050','SymfoniaERP':'CMF1050'}");
            functionalityPermissionsProvider.RegisterRelation(new FunctionalityPermission("CMF", "Main", operationId.Id));
        }
    }
}
