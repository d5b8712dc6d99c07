/*
 * Adds and clears foreign codes, which are stored per product and contractor, on purchase and
 * inventory document positions. ClearPositionForeignCodes blanks the code on every position of an
 * inventory document that has no contractor. Each AddNewForeignCode overload first checks its
 * CanAddNewForeignCode gate. It then calls a shared private routine that loads the contractor and
 * product, shows a popup with validation and trimming hooks, and inserts the entered code through
 * the repository. A code is written to the position only after it was saved in the popup and
 * inserted, and the position collection is then marked modified.
 */
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Interfaces.Navigators;
using System;
using System.Collections.Generic;
using System.Linq;
using InventoryDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.InventoryDocument;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ForeignCodeService : IForeignCodeService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IProductRepository _productRepository;
        private readonly Handel.Core.Interfaces.Repositories.Contractors.IContractorRepository _contractorRepository;
        private readonly IForeignCodeRepository _foreignCodeRepository;
        private readonly IPopupUIService _popupUIService;

        public ForeignCodeService(IMetadataDTOFactory metadataDTOFactory
            , IProductRepository productRepository
            , Handel.Core.Interfaces.Repositories.Contractors.IContractorRepository contractorRepository
            , IForeignCodeRepository foreignCodeRepository
            , IPopupUIService popupUIService)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _productRepository = productRepository;
            _contractorRepository = contractorRepository;
            _foreignCodeRepository = foreignCodeRepository;
            _popupUIService = popupUIService;
        }

        /// <summary>
        /// Only inventory documents whose contractor id is null or zero are changed; any other
        /// document is left as it is. Positions are read as light copies limited to the ForeignCode
        /// field and written back with the same field list, so only that field is replaced.
        /// </summary>
        public void ClearPositionForeignCodes(BaseDocument doc)
        { 
            if (doc is InventoryDocument invDoc && 
                (!invDoc.ContractorId.Value.HasValue ||
                invDoc.ContractorId.Value.Value == 0))
            {
                string[] handledPositionMetadataFields = new[] {
                        nameof(InventoryPositionLight.ForeignCode)
                    };

                IList<InventoryPositionLight> cloneDocumentPositionsFromMetadata = doc.DocumentPositions.GetItems<InventoryPositionLight>(handledPositionMetadataFields);
                if (cloneDocumentPositionsFromMetadata != null)
                {
                    // Each copy gets an empty code and is flagged as modified before the whole
                    // list is written back. A null list from GetItems leaves the document
                    // untouched.
                    cloneDocumentPositionsFromMetadata.ForEach(p =>
                    {
                        p.ForeignCode = String.Empty;
                        p._Modified = true;
                    });
                    doc.DocumentPositions.SetItems(cloneDocumentPositionsFromMetadata, handledPositionMetadataFields);
                }
            }
        }

        #region Purchase document

        /// <summary>
        /// A new code is allowed only when the document has a contractor, the position has a
        /// product and the position has no code yet. A null contractor id makes the lifted
        /// comparison false.
        /// </summary>
        public bool CanAddNewForeignCode(PurchaseDocument doc, PurchasePosition pos)
        {
            return doc.ContractorId.Value > 0
                && pos.ProductId.Value > 0
                && String.IsNullOrEmpty(pos.ForeignCode.Value);
        }

        /// <summary>
        /// Same conditions as the purchase overload, plus the inventory document must not be a
        /// release.
        /// </summary>
        public bool CanAddNewForeignCode(InventoryDocument doc, InventoryPosition pos)
        {
            return doc.ContractorId.Value > 0
                && !doc.IsRelease.Value
                && pos.ProductId.Value > 0
                && String.IsNullOrEmpty(pos.ForeignCode.Value);
        }

        /// <summary>
        /// Returns false without touching the position when the gate fails or no code comes back
        /// from the popup. On success the code is set on the position and the positions are marked
        /// modified.
        /// </summary>
        public bool AddNewForeignCode(PurchaseDocument doc, PurchasePosition pos)
        {
            if (!CanAddNewForeignCode(doc, pos))
                return false;
            string foreignCode = AddNewForeignCodeImpl(doc, pos);

            if (String.IsNullOrEmpty(foreignCode))
                return false;

            pos.ForeignCode.Value = foreignCode;
            doc.DocumentPositions.SetModified();
            return true;
        }

        public bool AddNewForeignCode(InventoryDocument doc, InventoryPosition pos)
        {
            if (!CanAddNewForeignCode(doc, pos))
                return false;
            string foreignCode = AddNewForeignCodeImpl(doc, pos);

            if (String.IsNullOrEmpty(foreignCode))
                return false;

            pos.ForeignCode.Value = foreignCode;
            doc.DocumentPositions.SetModified();
            return true;
        }

        /// <summary>
        /// Returns the inserted code, or null when the contractor or product cannot be loaded, the
        /// popup is not closed with Save, or the insert returns false. The id checks are repeated
        /// here because this method takes base types.
        /// </summary>
        private string AddNewForeignCodeImpl(BaseDocument doc, BasePosition pos)
        {
            Contractor contractor = doc.ContractorId.Value > 0 ? _contractorRepository.GetContractor(doc.ContractorId.Value.Value) : null;
            Handel.BusinessLayer.Metadata.Entities.Products.Product product = pos.ProductId.Value > 0 ? _productRepository.GetProduct(pos.ProductId.Value) : null;
            if (contractor == null || product == null)
                return null;

            string foreignCodeParentPath = XPathExtensions.JoinWithRoot(nameof(NewForeignCode));
            string foreignCodePath = XPathExtensions.Join(foreignCodeParentPath, nameof(NewForeignCode.ForeignCode));

            DataOperation validation = new DataOperation(foreignCodeParentPath, "Validation", "");
            // Registered under the "Validation" operation. It adds an error if this product and
            // contractor already have a code, whatever was typed. It adds another error if the
            // typed code is already used by this contractor for a different product, so both
            // errors can appear together.
            Func<ExecuteOperationArgs, OperationResult> validationDelegate = (ExecuteOperationArgs args) =>
            {
                NewForeignCode newForeignCodeData = _metadataDTOFactory.Create<NewForeignCode>(args, true);
                OperationResult result = new OperationResult(args);

                if (_foreignCodeRepository.FindForeignCodeId(product.Id, contractor.Id).HasValue)
                    result.Messages.Add(new DataFieldMessage($"Istnieje już kod obcy dla towaru '{product.Shortcut}' i kontrahenta '{contractor.Shortcut}'.", foreignCodePath, MessageSeverity.Error));

                int? foundProductId = _foreignCodeRepository.FindProductId(newForeignCodeData.ForeignCode.Value, contractor.Id);
                if (foundProductId.HasValue)
                {
                    var productWithForeignCode = _productRepository.GetProduct(foundProductId.Value);
                    result.Messages.Add(new DataFieldMessage($"Kontrahent '{contractor.Shortcut}' posiada już kod obcy '{newForeignCodeData.ForeignCode.Value}' dla innego towaru '{productWithForeignCode.Shortcut}'. Proszę podać unikalny dla danego kontrahenta kod obcy na towar '{product.Shortcut}'.", foreignCodePath, MessageSeverity.Error));
                }

                return result;
            };

            DataOperation sqlValidation = new DataOperation(foreignCodeParentPath, "ValueChanged", "");
            // Registered under "ValueChanged": trims whitespace from the entered code and returns
            // the updated data to the popup, e.g. ' AB12 ' becomes 'AB12'.
            Func<ExecuteOperationArgs, OperationResult> sqlValidationDelegate = (ExecuteOperationArgs args) =>
            {
                NewForeignCode newForeignCodeData = _metadataDTOFactory.Create<NewForeignCode>(args, true);
                newForeignCodeData.ForeignCode.Value = newForeignCodeData.ForeignCode.Value.Trim();
                return _metadataDTOFactory.GetResult(newForeignCodeData, args);
            };

            DelegatesToDataOperationsService dataOperationsService = new DelegatesToDataOperationsService(new Dictionary<DataOperation, Func<ExecuteOperationArgs, OperationResult>>
            {
                [validation] = validationDelegate,
                [sqlValidation] = sqlValidationDelegate
            });

            PopupServicePresentationArgs uiArgs = new PopupServicePresentationArgs
            {
                Title = "Nowy kod obcy dla towaru '" + product.Shortcut + "'",
                Width = 500,
                Height = 100,
            };

            // The popup offers only Save; any other outcome ends with null.
            PopupServiceResult popupResult = _popupUIService.Show(foreignCodeParentPath, PossibleResults.Save, uiArgs, dataOperationsService: dataOperationsService);
            if (popupResult.OperationResult == MessageResult.Save)
            {
                // The code is read back from the popup's result data and is returned only if
                // InsertForeignCode reports success.
                NewForeignCode newForeignCode = _metadataDTOFactory.CreateFromData<NewForeignCode>(popupResult.ResultData);
                if (_foreignCodeRepository.InsertForeignCode(newForeignCode.ForeignCode.Value, product.Id, contractor.Id))
                    return newForeignCode.ForeignCode.Value;
            }

            return null;
        }
        #endregion
    }
}
