/*
 * Builds UI metadata for several kinds of document. If the request has no existing UI metadata, it
 * returns an empty result. Otherwise it allocates a BaseDocument view of the arguments, shows or
 * hides the filter row of the positions grid, and lets the contractor activity adjust the
 * contractor and NIP fields. It then moves input focus to the first unfilled header field and
 * hands the DTO to the factory to build the result. DataXPaths lists the document roots the
 * service covers.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class BaseDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        
        private readonly IContractorIdNipNameActivity contractorNipNameActivity;
        
        private readonly IDocumentAllocator documentAllocator;

        public BaseDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory,
            IContractorIdNipNameActivity contractorNipNameActivity, IDocumentAllocator documentAllocator)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.contractorNipNameActivity = contractorNipNameActivity;
            this.documentAllocator = documentAllocator;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            // A null UIMetadata means there is nothing to modify yet, so no DTO is allocated and
            // no field rules run.
            if (args.UIMetadata == null)
            {
                return GetNewUIMetadata(args);
            }

            return ModifyUIMetadata(args);
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            // The two parts of the result other than the arguments are passed as null.
            return new UIOperationResult(args, null, null);
        }

        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            // The DTO comes from the document allocator, not from metadataDTOFactory; the factory
            // is used only at the end to turn the modified DTO into the result.
            var dto = documentAllocator.Create<BaseDocument>(args);

            // New, Read and Edit are treated alike as document-opening operations for both the
            // contractor rule and the focus rule below.
            var isNewDocOperations = args.OperationName == "New" ||
                                     args.OperationName == "Read" ||
                                     args.OperationName == "Edit";

            if (args.OperationName == "ShowAutoFilterRow" ||
                args.OperationName == "HideAutoFilterRow")
            {
                // The attribute is true for ShowAutoFilterRow and false for HideAutoFilterRow;
                // every other operation leaves it untouched.
                var showFilter = args.OperationName == "ShowAutoFilterRow";
                dto.DocumentPositions.SetAttribute("ShowAutoFilterRow", showFilter);
            }

            // The contractor activity runs when a document is opened, when the contractor is
            // cleared, or when the changed field is the contractor id or the contractor's NIP,
            // matched by element name.
            if (isNewDocOperations ||
                args.OperationName == "ClearContractorId" ||
                string.Equals(args.ChangedFieldName, dto.ContractorId.ElementName) ||
                string.Equals(args.ChangedFieldName, dto.ContractorData.NIP.ElementName))
            {
                contractorNipNameActivity.ManageActivity(args, dto);
            }

            if (isNewDocOperations)
            {
                // Focus goes to the first empty field in this order: document type, numbering,
                // contractor. For example, a type shortcut that is set with SeriesNo 0 focuses
                // numbering. If all three are filled, no focus attribute is changed.
                if (string.IsNullOrEmpty(dto.DocumentTypeShortcut.Value))
                {
                    dto.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                    dto.ContractorId.SetAttribute("IsFocused", false);
                    dto.DocumentTypeShortcut.SetAttribute("IsFocused", true);
                }
                else if (dto.SeriesNo.Value == 0 || string.IsNullOrEmpty(dto.DocumentNumerationShortcut.Value))
                {
                    dto.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    dto.ContractorId.SetAttribute("IsFocused", false);
                    dto.DocumentNumerationShortcut.SetAttribute("IsFocused", true);
                }
                else if (dto.ContractorId?.Value.GetValueOrDefault() == 0)
                {
                    dto.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                    dto.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    dto.ContractorId.SetAttribute("IsFocused", true);
                }
            }

            var uiOperationResult = metadataDTOFactory.GetResult(dto, args);

            return uiOperationResult;
        }

        /// <summary>
        /// A new array is built on each access, with one root-joined path per document kind plus
        /// the SaleDocument positions path.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("SaleDocument"),
            XPathExtensions.JoinWithRoot("SaleDocument","DocumentPositions"),
            XPathExtensions.JoinWithRoot("ForeignOrderDocument"),
            XPathExtensions.JoinWithRoot("InventoryDocument"),
            XPathExtensions.JoinWithRoot("PurchaseDocument"),
            XPathExtensions.JoinWithRoot("OfferDocument"),
        };
    }
}
