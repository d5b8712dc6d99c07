/*
 * Produces UI metadata results for a sale base document form. GetUIMetadata picks the path: when
 * the arguments already carry metadata, it is wrapped by the metadata factory and, for the New,
 * Read and Edit operations, keyboard focus is moved to the first field still needing input.
 * Otherwise the arguments are returned with no metadata. DataXPaths lists the two data roots the
 * document covers.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class SaleBaseDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IContractorIdNipNameActivity contractorNipNameActivity;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly ICancelDocWithGuiService cancelDocService;
        private readonly IDocumentTypeRepository documentTypeRepository;

        public SaleBaseDocumentUIMetadataService(
            IMetadataDTOFactory metadataDTOFactory,
            IContractorIdNipNameActivity contractorNipNameActivity,
            ITradeDbContextFactory tradeDbContextFactory,
            ICancelDocWithGuiService cancelDocService,
            IDocumentTypeRepository documentTypeRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.contractorNipNameActivity = contractorNipNameActivity;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.cancelDocService = cancelDocService;
            this.documentTypeRepository = documentTypeRepository;
        }

        /// <summary>
        /// Dispatches on whether the caller supplied metadata; with none, nothing is built or
        /// modified.
        /// </summary>
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            if (args.UIMetadata != null)
            {
                return ModifyUIMetadata(args);
            }

            return GetNewUIMetadata(args);
        }

        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var uiMetadata = this.metadataDTOFactory.Create<SaleBaseDocument>(args, true);
            // Only these three operation names trigger focus handling; any other operation returns
            // the factory's metadata without changes.
            var isNewUiOperation = args.OperationName == "New" || args.OperationName == "Read" || args.OperationName == "Edit";
            PrilaDex.Handel.BusinessLayer.Entities.DocumentType documentType = null;
            if (isNewUiOperation)
            {
                if (documentType == null)
                {
                    // The document type is looked up by the shortcut the user entered, so it may
                    // stay null when the shortcut is empty or unknown.
                    documentType = this.documentTypeRepository.GetByDocumentCode(uiMetadata.DocumentTypeShortcut.Value);
                }
                // Temporary transfer documents skip the usual order and send focus straight to the
                // pay registry field.
                if (documentType != null && (documentType.Type == DocumentTypeEnum.TemporaryTransferSaleDocument || documentType.Type == DocumentTypeEnum.ReturnInformationOrTemporaryTransferDocument))
                {
                    uiMetadata.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    uiMetadata.PayRegistryId.SetAttribute("IsFocused", true);
                }
                else if (string.IsNullOrEmpty(uiMetadata.DocumentTypeShortcut.Value))
                {
                    // The branches run in form order: type, then numeration, then contractor, so
                    // focus lands on the earliest missing value and none is moved once all three
                    // are set.
                    uiMetadata.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                    uiMetadata.ContractorId.SetAttribute("IsFocused", false);
                    uiMetadata.DocumentTypeShortcut.SetAttribute("IsFocused", true);
                }
                else if ((uiMetadata.SeriesNo.Value == 0) || string.IsNullOrEmpty(uiMetadata.DocumentNumerationShortcut.Value))
                {
                    // A zero series number sends focus here even when the numeration shortcut is
                    // filled, e.g. type "FV", numeration "A", series 0.
                    uiMetadata.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    uiMetadata.ContractorId.SetAttribute("IsFocused", false);
                    uiMetadata.DocumentNumerationShortcut.SetAttribute("IsFocused", true);
                }
                else if (uiMetadata.ContractorId?.Value.GetValueOrDefault() == 0)
                {
                    // If the ContractorId field itself is null, the null-conditional check yields
                    // null, which is not equal to 0, so this branch is skipped.
                    uiMetadata.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                    uiMetadata.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    uiMetadata.ContractorId.SetAttribute("IsFocused", true);
                }
            }
            return metadataDTOFactory.GetResult(uiMetadata, args);
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            // Passes the arguments through with null payloads, so the caller gets no metadata for
            // this case.
            return new UIOperationResult(args, null, null);
        }

        /// <summary>
        /// A new array is built on each access, so callers may change their copy without affecting
        /// later reads.
        /// </summary>
        public static System.Collections.Generic.IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("SaleDocument"),
            XPathExtensions.JoinWithRoot("ForeignOrderDocument")
        };
    }
}
