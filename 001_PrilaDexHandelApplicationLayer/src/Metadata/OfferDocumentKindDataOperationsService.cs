/*
 * Handles validation and field-change events for the offer document kind form. Both operations
 * build an OfferDocumentKind DTO from the operation arguments, then adjust it or attach errors to
 * its fields. The DTO goes back through the factory's GetResult. Validation rejects a name already
 * used by another kind, and value changes reset or derive dependent fields when the document type,
 * payment registry or price type changes. Any other operation name yields an error result.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.Dal.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    internal class OfferDocumentKindDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly ISellingPriceTypesRepository _sellingPriceTypesRepository;
        private readonly IOfferDocumentKindsRepository _offerDocumentKindsRepository;
        private readonly ITradeDictionaryElementsService _tradeDictionaryElementsService;

        public OfferDocumentKindDataOperationsService(
            IMetadataDTOFactory metadataDTOFactory,
            ISellingPriceTypesRepository sellingPriceTypesRepository,
            IOfferDocumentKindsRepository offerDocumentKindsRepository,
            ITradeDictionaryElementsService tradeDictionaryElementsService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _sellingPriceTypesRepository = sellingPriceTypesRepository;
            _offerDocumentKindsRepository = offerDocumentKindsRepository;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
        }

        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Validation":
                case "ValueChanged":
                    return new OperationResult(operationArgs, true);
                default:
                    return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);

            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "Validation":
                    return ExecuteValidate(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                default:
                    return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana", MessageSeverity.Error);
            }
        }

        /// <summary>
        /// Errors are attached to the DTO's fields rather than returned separately, so GetResult
        /// carries them back to the form.
        /// </summary>
        private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
        {
            OfferDocumentKind kind = _metadataDTOFactory.Create<OfferDocumentKind>(operationArgs);
            ValidateDuplicatedKinds(kind);
            return _metadataDTOFactory.GetResult(kind, operationArgs);
        }

        /// <summary>
        /// There is no error when no kind has this name, or when the one found has the same Id
        /// because the kind is being re-saved under its own name. Only a different Id with the same
        /// name adds an error naming the existing card.
        /// </summary>
        private void ValidateDuplicatedKinds(OfferDocumentKind kind)
        {
            BusinessLayer.Entities.OfferDocumentKind existingKind = _offerDocumentKindsRepository.GetByName(kind.Name.Value);

            if (existingKind == null)
            {
                return;
            }

            if (existingKind.Id != kind.Id.Value)
            {
                kind.Name.AddError(OfferDocumentKindsMessages.KindAlreadyExists(existingKind.CardName));
            }
        }

        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            OfferDocumentKind kind = _metadataDTOFactory.Create<OfferDocumentKind>(operationArgs);

            // Without EventParams the kind is not returned, so the form receives an empty result
            // and no changes.
            if (!operationArgs.OperationParams.ContainsKey("EventParams"))
            {
                return new OperationResult(operationArgs);
            }

            var executeEventOperationParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            string changedFieldName = executeEventOperationParams.FieldPath;

            // Only the first matching field is handled, and changes to other fields return the DTO
            // unchanged.
            if (kind.DocumentType.IsField(executeEventOperationParams.FieldPath))
            {
                DocumentTypeChanged(kind);
            }
            else if (kind.PaymentRegistryId.IsField(executeEventOperationParams.FieldPath))
            {
                PaymentRegistryChanged(kind);
            }
            else if (kind.PriceTypeId.IsField(executeEventOperationParams.FieldPath))
            {
                PriceTypeIdChanged(kind);
            }

            return _metadataDTOFactory.GetResult(kind, operationArgs);
        }

        /// <summary>
        /// The series is cleared first and filled only when exactly one active numeration matches
        /// the new document type. Zero or several candidates leave it empty, so the user has to
        /// choose.
        /// </summary>
        private void DocumentTypeChanged(OfferDocumentKind kind)
        {
            kind.DocumentSeries.Value = string.Empty;

            var elements = _tradeDictionaryElementsService.GetElements("DocumentNumerations").Where(x => x.IsActive && ((TradeDictionaryElement)x).DocumentTypeShortcut == kind.DocumentType.Value);

            if (elements.Count() != 1)
            {
                return;
            }

            kind.DocumentSeries.Value = elements.First().Shortcut;
        }

        /// <summary>
        /// A new registry invalidates the previously chosen payment form, so it is reset.
        /// </summary>
        private void PaymentRegistryChanged(OfferDocumentKind kind)
        {
            kind.PaymentFormId.Value = -1;
        }

        /// <summary>
        /// PriceKind becomes 0 when the price type is not found, 1 for a gross type and 2
        /// otherwise. For example, an Id whose type has IsGross false yields 2.
        /// </summary>
        private void PriceTypeIdChanged(OfferDocumentKind kind)
        {
            SellingPriceType priceType = _sellingPriceTypesRepository.GetById(kind.PriceTypeId.Value);
            kind.PriceKind.Value = 0;
            if (priceType != null)
            {
                kind.PriceKind.Value = priceType.IsGross ? 1 : 2;
            }
        }

        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            IList<DataOperation> operations = GetOperations(dataXPath);
            return operations.GetOperationByName(operationName);
        }

        /// <summary>
        /// Both operations are registered for any XPath, with no explicit execution modes.
        /// </summary>
        public IList<DataOperation> GetOperations(string dataXPath)
        {
            var result = new List<DataOperation>();

            result.Add(new DataOperation(dataXPath, "Validation"));
            result.Add(new DataOperation(dataXPath, "ValueChanged"));

            return result;
        }
    }
}
