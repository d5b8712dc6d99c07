/*
 * Shows a document's contractor data in a metadata-driven popup and writes any confirmed edits
 * back into the DocumentContractorData object. The contractor XML is renamed to the
 * DocumentContractorData element name so the data and UI metadata stored under that name apply.
 * The popup result is renamed back before it is stored. Flags controlling read-only state travel
 * to the popup through the shared ValuesDict.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Services;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentContractorDataViewer : IDocumentContractorDataViewer
    {
        protected readonly IDataMetadataService dataMetadataService;
        protected readonly IUIMetadataRepository uIMetadataRepository;
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IPopupUIService popupUIService;
        private readonly IContractorsSynchronizationService contractorsSynchronizationService;

        /// <summary>
        /// Reused across calls. AddValueToDict overwrites existing keys, so each call replaces the
        /// previous flags instead of throwing on a duplicate Add.
        /// </summary>
        private Dictionary<string, object> ValuesDict { get; set; }

        private DocumentContractorDataOperationService documentContractorDataOperationService;
        /// <summary>
        /// Created on first use, then the same instance is passed to every popup.
        /// </summary>
        private DocumentContractorDataOperationService DocumentContractorDataOperationService
            => documentContractorDataOperationService ?? (documentContractorDataOperationService = new DocumentContractorDataOperationService(metadataDTOFactory, contractorsSynchronizationService));
        private const string _isReadOnly = "IsReadOnly";
        private const string _isNipReadOnly = "IsNipReadOnly";

        public DocumentContractorDataViewer(IDataMetadataService dataMetadataService, IUIMetadataRepository uIMetadataRepository,
            IMetadataDTOFactory metadataDTOFactory, IPopupUIService popupUIService, IContractorsSynchronizationService contractorsSynchronizationService)
        {
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.metadataDTOFactory = metadataDTOFactory;
            this.popupUIService = popupUIService;
            ValuesDict = new Dictionary<string, object>();
            this.contractorsSynchronizationService = contractorsSynchronizationService;
        }

        public bool ShowContractorData(DocumentContractorData contractorData, bool incidental, bool editMode,
            bool isNipReadOnly, bool isCorrectionDocu, bool isAdvanceInvoice)
        {
            var args = new PopupServicePresentationArgs
            {
                Title = incidental ? "Kontrahent incydentalny" : "Kontrahent",
                Width = 400,
                Height = 300,
            };
            var elementName = nameof(DocumentContractorData);
            var initialData = contractorData.Xml;
            // The replacement works on the raw XML text, renaming the element so it matches the
            // metadata requested below.
            initialData = initialData.Replace(contractorData.ElementName, elementName);

            // Editing is allowed only in edit mode, and then only for an incidental contractor
            // outside an advance invoice, or for any correction document. Example: edit mode with
            // an incidental contractor on an advance invoice that is not a correction stays
            // read-only.
            bool isReadOnly = !(editMode && ((incidental && !isAdvanceInvoice) || isCorrectionDocu));
            AddValueToDict(_isReadOnly, isReadOnly);
            AddValueToDict(_isNipReadOnly, isNipReadOnly);

            var popupArgs = new PopupServiceArgs
            {
                PossibleButtons = isReadOnly ? PossibleResults.Cancel : PossibleResults.OKCancel,
                DataMetadata = dataMetadataService.GetDataMetadataXml(elementName),
                UiMetadata = uIMetadataRepository.GetUIMetadata(elementName),
                InitialData = initialData,
                ValuesDict = ValuesDict,
                DataOperationsService = DocumentContractorDataOperationService,
            };

            var result = popupUIService.Show(popupArgs, args);

            // A read-only popup offers only Cancel, and its result is ignored. False therefore
            // means the contractor data was left unchanged.
            if (isReadOnly || result.OperationResult != MessageResult.OK)
                return false;

            var dataString = result.ResultData;
            dataString = dataString.Replace(elementName, contractorData.ElementName);
            contractorData.Xml = dataString;
            // The full address is rebuilt from the edited address parts, so the combined text
            // matches what the user entered.
            contractorData.Address.FullAddress.Value = contractorData.Address.GetFullAddress();

            return true;
        }

        private void AddValueToDict(string key, object value)
        {
            if (ValuesDict.ContainsKey(key))
                ValuesDict[key] = value;
            else
                ValuesDict.Add(key, value);
        }
    }
}
