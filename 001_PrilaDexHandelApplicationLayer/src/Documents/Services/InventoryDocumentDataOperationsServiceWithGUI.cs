/*
 * Handles Edit and DocCorrection operations for inventory documents on the root InventoryDocument
 * path. CanExecuteOperation always allows Edit, and allows DocCorrection only for an issued,
 * non-canceled document that is not being edited. Executing Edit refuses an issued document with a
 * correction waiting in the buffer, and for externally typed issued documents it applies the
 * external platform validation. DocCorrection opens a correction document through the correction
 * service. Any other operation name returns an error result.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using PrilaDex.Common.Metadata.API.Consts;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Platform.Scripting.Extensions;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Tools;
using PrilaDex.Handel.Core.Interfaces.Communication.UIServices;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Metadata.DataTypes;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.ExternalPlatform;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Implementacja serwisu do operacji na danych dla dokumentu inwentaryzacyjnego z interfejsem użytkownika.
    /// </summary>
    public class InventoryDocumentDataOperationsServiceWithGUI : IDataOperationsService
    {
        #region Read-only Fields

        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IInventoryDocumentCorrectionService inventoryDocumentCorrectionService;
        private readonly IExternalPlatformOperationValidationService _externalPlatformOperationValidationService;
        private readonly IInventoryDocumentsRepository _inventoryDocumentRepository;

        #endregion Read-only Fields

        #region Constructors

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="metadataDTOFactory"></param>
        /// <param name="popupUIService"></param>
        public InventoryDocumentDataOperationsServiceWithGUI(IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService, IInventoryDocumentCorrectionService inventoryDocumentCorrectionService,
            IExternalPlatformOperationValidationService externalPlatformOperationValidationService,
            IInventoryDocumentsRepository inventoryDocumentsRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.inventoryDocumentCorrectionService = inventoryDocumentCorrectionService;
            _externalPlatformOperationValidationService = externalPlatformOperationValidationService;
            _inventoryDocumentRepository = inventoryDocumentsRepository;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Sprawdzenie możliwości na wykonanie operacji na danych.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // A missing parameter dictionary or a missing or null "IsEdited" value counts as not
            // edited.
            var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
            // The DTO is built for every operation name, although only DocCorrection reads it.
            var document = metadataDTOFactory.Create<InventoryDocument>(operationArgs);
            switch (operationArgs.OperationName)
            {
                case OperationName.Edit:
                    return new OperationResult(operationArgs, true);
                case OperationName.DocCorrection:
                    // For example, an issued, non-canceled document with IsEdited true returns
                    // false, so a correction cannot start while it is edited.
                    return new OperationResult(operationArgs, document.IsIssued.Value && !document.Canceled.Value && !isEdited);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Wykonanie operacji na danych.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case OperationName.Edit:
                    return ExecuteEdit(operationArgs);
                case OperationName.DocCorrection:
                    return CreateDocCorrection(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Wykonanie operacji na danych niezaimplementowanych.
        /// </summary>
        /// <param name="operationArgs"></param>
        /// <returns></returns>
        public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error, null);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Runs the checks in order: buffered correction first, then external validation, then
        /// success.
        /// </summary>
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            var document = metadataDTOFactory.Create<InventoryDocument>(operationArgs);
            // The buffer is checked only for issued documents; drafts can always be edited here.
            if (document.IsIssued.Value && IsCorrectionInBuffer(document.Id.Value))
            {
                return Result.Error(operationArgs, BaseDocumentMessages.CannotEditDocumentHasCorrectionInBuffer(document.Name.Value, document.DocumentNumber.Value));
            }

            // External validation applies only when the external type is nonzero and the document
            // is issued. Its result is returned when it is an error or asks to stop the operation
            // sequence; otherwise Edit proceeds to success.
            if (document.TypeExternal.Value != 0 && document.IsIssued.Value)
            {
                var externalValidationResult = _externalPlatformOperationValidationService.ValidateExternalSource(operationArgs, document);
                if (externalValidationResult.IsError || externalValidationResult.BreakOperationsSequence)
                {
                    return externalValidationResult;
                }
            }
            
            return Result.Ok(operationArgs);
        }
        /// <summary>
        /// A correction counts as buffered when the repository's value for the document id is
        /// greater than zero.
        /// </summary>
        public bool IsCorrectionInBuffer(int documentId)
        {
            return _inventoryDocumentRepository.GetCorrectionFromBuff(documentId) > 0;
        }
        #endregion

        #region IDataOperationsService

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var operations = new List<DataOperation>();
            // Operations are offered only for the exact root InventoryDocument path; any other
            // path gets an empty list.
            if (dataXPath == XPathExtensions.JoinWithRoot("InventoryDocument"))
            {
                // DocCorrection is declared for both the built-in and the UI execution modes,
                // while Edit keeps the default mode and gets execution priority 99.
                var executionModes = new[] { OperationExecutionMode.BuildIn, OperationExecutionMode.WithUI };
                operations.AddRange(new[]
                {
                    new DataOperation(dataXPath, OperationName.Edit){ExecutionPriority = 99},
                    new DataOperation(dataXPath, OperationName.DocCorrection, executionModes),
                });
            }
            return operations;
        }

        /// <summary>
        /// Lists the single path for which GetOperations returns operations.
        /// </summary>
        public static IList<string> DataXPaths =>
            new[]
            {
                XPathExtensions.JoinWithRoot("InventoryDocument"),
            };

        #endregion

        /// <summary>
        /// Passes the document DTO to the correction service and returns a plain result. The
        /// issued, canceled and edited conditions are checked only in CanExecuteOperation, not
        /// repeated here.
        /// </summary>
        OperationResult CreateDocCorrection(ExecuteOperationArgs operationArgs)
        {
            var document = metadataDTOFactory.Create<InventoryDocument>(operationArgs);

            inventoryDocumentCorrectionService.OpenCorrectionDoc(document);

            return new OperationResult(operationArgs);
        }
    }

}
