/*
 * Handles data operations for sale documents: it lists the available operations, says whether each
 * may run, and executes them on a document DTO built from the operation arguments.
 * ExecuteOperation has the metadata DTO factory build the document, then dispatches by operation
 * name. New and the two update operations stamp the current user as issuer and return the
 * factory's result. Edit only decides whether the document may be edited, using a work parameter
 * and a user permission. Any other name gets an error result, and GetOperations and DataXPaths
 * both key on the same rooted "SaleDocument" path.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class BaseDocumentDataOperationsService : IDataOperationsService
    {
        protected readonly IDataMetadataService dataMetadataService;
        protected readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly ILoginService loginService;
        private readonly IHmfContextManager hmfContextManager;
        private readonly IOperationsPermissionsService permissionsService;

        public BaseDocumentDataOperationsService(IDataMetadataService dataMetadataService,
            IMetadataDTOFactory metadataDTOFactory,
            IWorkParametersRepository workParametersRepository,
            IUIMetadataRepository uIMetadataRepository,
            ILoginService loginService,
            IHmfContextManager hmfContextManager,
            IOperationsPermissionsService permissionsService)
        {
            this.hmfContextManager = hmfContextManager;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.workParametersRepository = workParametersRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.loginService = loginService;
            this.permissionsService = permissionsService;
        }

        /// <summary>
        /// Approves the four known names without looking at the document's state, so the edit
        /// restrictions are enforced only in the Edit branch of ExecuteOperation; any other name
        /// gets the not-implemented error.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"];
            var doc = metadataDTOFactory.Create<PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument>(operationArgs, true);
            switch (operationArgs.OperationName)
            {
                case "New":
                case "Edit":
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    return new OperationResult(operationArgs, true);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        /// <summary>
        /// Builds an error-severity result whose message names the requested operation and its data
        /// path; both dispatch methods fall back to it.
        /// </summary>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs,
                String.Format("Operacja '{0}' dla danych '{1}' nie jest zaimplementowana", new object[] { operationArgs.OperationName, operationArgs.DataXPath }),
                MessageSeverity.Error, null);
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // The document is built before the switch, so it is created even when the operation
            // name turns out to be unknown.
            var doc = metadataDTOFactory.Create<PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument>(operationArgs, true);
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"];

            switch (operationArgs.OperationName)
            {
                case "New":
                    return ExecuteNew(operationArgs, doc);
                case "Edit":
                    return ExecuteEdit(operationArgs, doc);
                case "UpdateWithoutValidation":
                case "LeaveInBuffer":
                    return ExecuteUpdateWithoutValidation(operationArgs, doc);
            }
            return ExecuteOperationNotImplemented(operationArgs);
        }

        private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument doc)
        {
            SetCurrentUser(doc);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Three outcomes: issued with a nonzero CorrectedDocumentId is refused outright; issued
        /// with CorrectedDocumentId 0 goes to the parameter and permission checks; not issued is
        /// always allowed.
        /// </summary>
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs, PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument doc)
        {
            if (doc.IsIssued.Value == true)//Wystawiony
            {
                if (doc.CorrectedDocumentId.Value != 0)//Wystawiony dokument korygujący
                {
                    return Result.Error(operationArgs, "Wystawiony dokument korekty jest nieedycyjny.");
                }
                else
                {
                    return CanEditIssuedDocument(operationArgs);
                }
            }
            else
            {
                return Result.Ok(operationArgs);
            }
        }

        /// <summary>
        /// Requests data for a single permission and reads the first entry; an empty list or a null
        /// Access counts as no access.
        /// </summary>
        private bool HasAccess(string permissionId)
        {
            var permissionsData = permissionsService.GetPermissionsData(new List<string>() { permissionId });
            var permissionData = permissionsData.FirstOrDefault();
            return permissionData?.Access ?? false;
        }

        private OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs)
        {
            // A value of 2 is rejected with a message saying the parameter is switched off; any
            // other value moves on to the permission check, so the parameter is checked before the
            // user's rights.
            var parameter = workParametersRepository.GetParameterById(1010); // Możliwość edycji wystawionego dokumentu
            if (parameter.NumericValue == 2)
            {
                return Result.Error(operationArgs, "Parametr pracy \"Możliwość edycji wystawionego dokumentu\" jest wyłączony, nie pozwala na edycję.");
            }
            // The login is read here only so the refusal message can name the user.
            var user = loginService.CurrentUser.Login;
            var permissionId = "HMF2050";
            if (!HasAccess(permissionId))
            {
                return Result.Error(operationArgs, $"Użytkownik '{user}' nie ma prawa do edycji wystawionego dokumentu handlowego.");
            }

            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// Shared by UpdateWithoutValidation and LeaveInBuffer; the inventory id is written into
        /// the parameters before GetResult, so the factory receives it with the arguments.
        /// </summary>
        private OperationResult ExecuteUpdateWithoutValidation(ExecuteOperationArgs operationArgs, PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument doc)
        {
            SetCurrentUser(doc);
            SetInventoryIdParam(operationArgs);
            return metadataDTOFactory.GetResult(doc, operationArgs);
        }

        /// <summary>
        /// Inserts or overwrites "InventoryId" with the currently selected inventory.
        /// OperationParams must not be null here because it is used without a null check. The same
        /// instance is returned, and callers rely on the mutation rather than the return value.
        /// </summary>
        private ExecuteOperationArgs SetInventoryIdParam(ExecuteOperationArgs operationArgs)
        {
            int inventoryId = hmfContextManager.GetSelectedInventory();

            if (operationArgs.OperationParams.ContainsKey("InventoryId"))
            {
                operationArgs.OperationParams["InventoryId"] = inventoryId;
            }
            else
            {
                operationArgs.OperationParams.Add("InventoryId", inventoryId);
            }
            return operationArgs;
        }

        /// <summary>
        /// Overwrites the issuer on every New and update, so the user who last saved becomes the
        /// document's issuer.
        /// </summary>
        private void SetCurrentUser(PrilaDex.Handel.Interfaces.Metadata.DTO.BaseDocument doc)
        {
            doc.IssuerId.Value = loginService.CurrentUser.Id;
            doc.IssuerLogin.Value = loginService.CurrentUser.Login;
        }

        /// <summary>
        /// Looks the name up in the list from GetOperations; for any path other than the sale
        /// document that list is empty.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();

            // Compares the path as a string with the rooted path built by JoinWithRoot; any other
            // path produces no operations.
            if (dataXPath == new object[] { "SaleDocument" }.JoinWithRoot())
            {
                // New is the only operation given an ExecutionPriority (-100); the others keep the
                // default.
                operations.Add(new DataOperation(dataXPath, "New", null) { ExecutionPriority = -100 });
                operations.Add(new DataOperation(dataXPath, "Edit", null));
                operations.Add(new DataOperation(dataXPath, "UpdateWithoutValidation", null));
                operations.Add(new DataOperation(dataXPath, "LeaveInBuffer", null));
            }

            return operations;
        }

        /// <summary>
        /// Builds a new one-element array on each read, holding the same rooted path that
        /// GetOperations recognises.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[] {
                    new object[] { "SaleDocument" }.JoinWithRoot()
                };
            }
        }

    }
}
