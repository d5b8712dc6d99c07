/*
 * Decides whether a correction can be made for an advance invoice linked to a foreign order,
 * computes the correction amounts and shows them in a popup for the user to confirm.
 * ShowParametersWindow first runs the configuration and buffer checks in
 * CanCreateAdvanceInvoiceCorrection. ShowParametersWindowInternal then builds the parameter DTO
 * and rejects a zero maximum amount. After that it locks the related foreign order, shows the
 * popup and releases the lock in a finally block. The popup's result data is passed back only when
 * the user confirms with OK.
 */
using System;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Model.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Each call works only from the SaleDocument it is given and from repository reads, so the
    /// service keeps no per-call state in its fields.
    /// </summary>
    public class AdvanceInvoiceCorrectionParametersViewerService
        : IAdvanceInvoiceCorrectionParametersViewerService
    {
        private readonly IServiceFactory serviceFactory;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IWorkParametersRepository parametersRepository;

        /// <summary>
        /// Supplies the foreign order header and the sums of advance invoices, corrections and
        /// settlements used to fill the parameters.
        /// </summary>
        private readonly IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository;
        private readonly IRelatedForeignOrderRepository _relatedForeignOrderRepository;

        private readonly IAdvanceInvoiceService advanceInvoiceService;
        private readonly IMainDataOperationsService mainDataOperationsService;
        private readonly IMetadataLockService metadataLockService;

        public AdvanceInvoiceCorrectionParametersViewerService(
            IServiceFactory serviceFactory,
            IMetadataDTOFactory metadataDTOFactory,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IWorkParametersRepository parametersRepository,
            IRelatedAdvanceInvoiceRepository relatedAdvanceInvoiceRepository,
            IRelatedForeignOrderRepository relatedForeignOrderRepository,
            IAdvanceInvoiceService advanceInvoiceService,
            IMainDataOperationsService mainDataOperationsService,
            IMetadataLockService metadataLockService)
        {
            this.serviceFactory = serviceFactory;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.parametersRepository = parametersRepository;
            this.relatedAdvanceInvoiceRepository = relatedAdvanceInvoiceRepository;
            _relatedForeignOrderRepository = relatedForeignOrderRepository;
            this.advanceInvoiceService = advanceInvoiceService;
            this.mainDataOperationsService = mainDataOperationsService;
            this.metadataLockService = metadataLockService;
        }

        /// <summary>
        /// Sprawdza czy można edytować zamówienie obcojęzyczne powiązane z możliwością stworzenia korekty faktury zaliczkowej
        /// </summary>
        private (bool findAvailableCorrectionType, string message) CanCreateAdvanceInvoiceCorrection(
            SaleDocument doc)
        {
            // The correction document type is looked up from two values of the corrected invoice:
            // its base type, cast to the business-layer enum, and its type shortcut symbol.
            var correctedSaleDocumentTypeSymbol = doc.DocumentTypeShortcut.Value;
            var correctionDocumentType =
                advanceInvoiceService.GetAdvanceInvoiceCorrectionDocumentType((PrilaDex.Handel.BusinessLayer.Enums.DocumentTypeEnum)doc.BaseType.Value, correctedSaleDocumentTypeSymbol);

            // Without a correction document type assigned to this invoice type, no correction can
            // be created, so the user gets a configuration error.
            if (correctionDocumentType == null)                
                return (false, BaseDocumentMessages.AdvanceInvoiceCorrectionTypeNotAssigned(doc.Name.Value, doc.DocumentNumber.Value));
            

            // A correction type that exists but has no register is rejected as well.
            if (!correctionDocumentType.RegisterId.HasValue)
                return (false, BaseDocumentMessages.AdvanceInvoiceCorrectionTypeRegisterMissing(doc.Name.Value, doc.DocumentNumber.Value));

            // A non-empty text from this call means a document related to the foreign order blocks
            // the correction, and that text is embedded in the returned message.
            var executionMessage = _relatedForeignOrderRepository.GetForeignOrderRelatedDocumentInBuffer(true, doc.RelatedForeignOrderDocumentId.Value);

            if (!string.IsNullOrWhiteSpace(executionMessage))
                return (false, BaseDocumentMessages.ForeignOrderRelatedDcumentInBuffer("skorygować", doc.Name.Value, doc.DocumentNumber.Value, executionMessage));

            // An empty message together with true means every check passed.
            return (true, "");
        }

        /// <summary>
        /// Works on a clone so that the lock parameters do not end up in the caller's args. The
        /// clone is returned because Release must be called with the same parameters that Lock
        /// received.
        /// </summary>
        private (bool lockSucceed, ExecuteOperationArgs operationArgsClone) CreateLock(
            ExecuteOperationArgs operationArgs, int docId)
        {
            var operationArgsClone = operationArgs.Clone();
            operationArgsClone.AddParam("QueryLock", false);
            operationArgsClone.AddParam("LockOwner", (int)LockOwnerEnum.SageBiznes);
            operationArgsClone.AddParam("LockType", (int)RecordLockTypeEnum.Document);
            operationArgsClone.AddParam("Id", docId);
            return (metadataLockService.Lock(operationArgsClone).Value, operationArgsClone);
        }
        private (bool succeed, string message, PopupServiceResult result) ShowParametersWindowInternal(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var advanceInvoiceCorrectionParameters =
                CreateAdvanceInvoiceCorrectionParameters(doc);

            // A zero maximum means the invoice gross plus the total of its existing corrections is
            // already zero, for example 1000 + (-1000). In that case nothing is locked and no
            // popup is shown.
            if (advanceInvoiceCorrectionParameters.CorrectionMaximumAmount.Value == 0)
                return (false, "Nie można utworzyć kolejnej korekty faktury zaliczkowej\n" +
                               $"'{doc.DocumentNumber.Value}'.\n" +
                               $"Suma wartości dokumentu i jego korekt jest równa 0.", null);

            var dataService = (AdvanceInvoiceCorrectionParametersDataOperationsService)serviceFactory
                .ConstructService(typeof(AdvanceInvoiceCorrectionParametersDataOperationsService));

            // Data and UI metadata are both looked up under the DTO's type name. The initial popup
            // data is the XML of the parameters computed above, and OK is the only button offered.
            var serviceArgs = new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(
                    nameof(AdvanceInvoiceCorrectionParameters)),
                UiMetadata = uIMetadataRepository.GetUIMetadata(
                    nameof(AdvanceInvoiceCorrectionParameters)),
                InitialData = advanceInvoiceCorrectionParameters.Xml,
                PossibleButtons = PossibleResults.OK,
                DataOperationsService = dataService
            };

            var postInit = new PopupServicePresentationArgs
            {
                Title = $"Parametry korekty zaliczki {advanceInvoiceCorrectionParameters.CorrectedSaleDocument.DocumentNumber.Value} " +
                        $"do zamówienia {advanceInvoiceCorrectionParameters.ForeignOrderDocumentNumber.Value}",
                Width = 850,
                Height = 330,
                WindowType = Common.Metadata.API.Enums.WindowType.DevExpress,
                IsSingleInstanceWindow = false
            };

            // The lock is taken on the related foreign order document, not on the invoice being
            // corrected, and only after all the checks have passed.
            var (lockSucceed, operationArgsClone) = CreateLock(operationArgs, doc.RelatedForeignOrderDocumentId.Value);

            if (lockSucceed)
            {
                // The finally block releases the lock whether Show returns normally or throws.
                try
                {
                    var advanceResult = popupUIService.Show(serviceArgs, postInit);
                    return (true, "", advanceResult);
                }
                finally
                {
                    metadataLockService.Release(operationArgsClone);
                }
            }
            else
            {
                // A failed lock is reported to the user as another user editing the foreign order.
                return (false,"Nie można utworzyć korekty faktury zaliczkowej do zamówienia \n" +
                               $"'{advanceInvoiceCorrectionParameters.ForeignOrderDocumentNumber.Value}'.\n" +
                               $"Inny użytkownik edytuje ten dokument.", null);
            }
        }
        /// <summary>
        /// This is the only public entry point. Error results carry a message, while a popup closed
        /// without OK gives an unsuccessful result that has no message.
        /// </summary>
        public OperationResult ShowParametersWindow(ExecuteOperationArgs operationArgs, SaleDocument doc)
        {
            var (canCreateAdvanceInvoiceCorrection, canCreateAdvanceInvoiceCorrectionMessage) = CanCreateAdvanceInvoiceCorrection(doc);
            if (!canCreateAdvanceInvoiceCorrection)
            {
                return Result.Error(operationArgs, canCreateAdvanceInvoiceCorrectionMessage);
            }

            var (succeed, message, result) = ShowParametersWindowInternal(operationArgs, doc);
            if (!succeed)
            {
                return Result.Error(operationArgs, message);
            }
            // Only an OK result passes the popup's ResultData on to the caller.
            if (result.OperationResult == MessageResult.OK)
            {
                return new OperationResult(operationArgs, true)
                {
                    ResultData = result.ResultData
                };
            }

            return new OperationResult(operationArgs, false);
        }

        /// <summary>
        /// Fills a fresh parameters DTO from the corrected invoice and the foreign order data.
        /// Every amount is derived from repository totals, so each call reflects the current
        /// database state.
        /// </summary>
        private AdvanceInvoiceCorrectionParameters CreateAdvanceInvoiceCorrectionParameters(
            SaleDocument doc)
        {
            var parameters = metadataDTOFactory.Create<AdvanceInvoiceCorrectionParameters>(
                nameof(AdvanceInvoiceCorrectionParameters), true);

            var foreignOrderHeaderDataDto =
                relatedAdvanceInvoiceRepository.GetForeignOrderHeaderData(doc.RelatedForeignOrderDocumentId.Value);

            parameters.ForeignOrderDocumentNumber.Value = foreignOrderHeaderDataDto.DocumentNumber;
            parameters.ContractorName.Value = doc.ContractorData.Name.Value;
            parameters.ForeignOrderOperationDate.Value = foreignOrderHeaderDataDto.OperationDate;
            parameters.ForeignOrderValueGross.Value = foreignOrderHeaderDataDto.ValueGross;
            parameters.ForeignOrderAdvanceInvoicesTotal.Value =
                relatedAdvanceInvoiceRepository.GetAdvanceInvoicesTotal(doc.RelatedForeignOrderDocumentId.Value);
            // This is display text: the gross value, two spaces, then the currency code.
            parameters.TotalAmountWithCurrency.Value =
                foreignOrderHeaderDataDto.ValueGross.ToString() + "  " + foreignOrderHeaderDataDto.Currency;
            parameters.Currency.Value = foreignOrderHeaderDataDto.Currency;
            parameters.CorrectedSaleDocument.Xml = doc.Xml;
            parameters.PaymentBreakdown.Value = 4;

            parameters.CorrectedAdvanceInvoiceAmount.Value = doc.ValueGross.Value;
            // The maximum is the invoice gross plus the total of its corrections. For example,
            // 1000 + (-200) = 800.
            parameters.CorrectionMaximumAmount.Value =
                doc.ValueGross.Value + relatedAdvanceInvoiceRepository.GetAdvanceInvoiceCorrectionsTotal(doc.Id.Value);
            // The minimum is the amount of the invoice already settled, which the correction may
            // not undercut.
            parameters.CorrectionMinimumAmount.Value =
                relatedAdvanceInvoiceRepository.GetAdvanceInvoiceSettlementsTotal(doc.Id.Value);

            // The declared amount starts at the minimum. The correction amount is then declared
            // minus maximum, for example 300 - 800 = -500. Remaining is order gross minus advance
            // invoices minus correction, for example 5000 - 1000 - (-500) = 4500.
            parameters.DeclaredAmount.Value = parameters.CorrectionMinimumAmount.Value;
            parameters.CorrectionAmount.Value = parameters.DeclaredAmount.Value - parameters.CorrectionMaximumAmount.Value;
            parameters.RemainingAmount.Value = 
                parameters.ForeignOrderValueGross.Value - parameters.ForeignOrderAdvanceInvoicesTotal.Value - parameters.CorrectionAmount.Value;

            // The zero guard avoids division by zero on its own, independent of the caller's
            // check. With the numbers above, 100 * 300 / 800 = 37.5, which is rounded to 37.50
            // with midpoints going away from zero.
            parameters.DeclaredPercent.Value =
                parameters.CorrectionMaximumAmount.Value == 0
                    ? 0
                    : decimal.Round(100 * parameters.DeclaredAmount.Value / parameters.CorrectionMaximumAmount.Value, 2,
                        MidpointRounding.AwayFromZero);

            return parameters;
        }
    }
}
