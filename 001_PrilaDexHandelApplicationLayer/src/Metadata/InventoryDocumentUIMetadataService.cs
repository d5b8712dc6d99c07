/*
 * Adjusts UI metadata for inventory documents. With no existing UI metadata it returns an empty
 * result. Otherwise it creates an InventoryDocument DTO through the factory. For New, Read and
 * Edit it looks up the document type by its shortcut, and if the document is issued or the type is
 * one of four internal kinds, it moves focus from the numbering, contractor and type fields to the
 * issue date. The factory then builds the result from the DTO.
 */
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;

namespace PrilaDex.Handel.ApplicationLayer.Metadata
{
    public class InventoryDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IDocumentTypeRepository documentTypeRepository;
        public InventoryDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory, IDocumentTypeRepository documentTypeRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.documentTypeRepository = documentTypeRepository;
        }

        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            // Existing metadata is modified; null metadata yields an empty result with no DTO
            // created.
            if (args.UIMetadata != null)
            {
                return ModifyUIMetadata(args);
            }

            return GetNewUIMetadata(args);
        }

        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            // The DTO is created by metadataDTOFactory with the second argument set to true.
            var dto = metadataDTOFactory.Create<InventoryDocument>(args, true);

            var isNewDocOperations = args.OperationName == "New" ||
                                     args.OperationName == "Read" ||
                                     args.OperationName == "Edit"; 
            Handel.BusinessLayer.Entities.DocumentType documentType = null;
            if (isNewDocOperations)
            {
                // documentType is still null at this point, so the repository lookup by type
                // shortcut runs on every New, Read or Edit.
                if (documentType == null)
                {
                    documentType = documentTypeRepository.GetByDocumentCode(dto.DocumentTypeShortcut.Value);
                }
                
                // The lookup may return null, and every type comparison guards against that. With
                // an unknown shortcut, focus therefore moves only when IsIssued is true. For
                // example, IsIssued false with an InternalConsumption type still focuses
                // IssueDate. Otherwise the focus attributes are left as created.
                if (dto.IsIssued.Value ||
                    (documentType != null && Handel.BusinessLayer.Enums.DocumentTypeEnum.Internal == documentType.Type) ||
                    (documentType != null && Handel.BusinessLayer.Enums.DocumentTypeEnum.InternalConsumption == documentType.Type) ||
                    (documentType != null && Handel.BusinessLayer.Enums.DocumentTypeEnum.InternalReservation == documentType.Type) ||
                    (documentType != null && Handel.BusinessLayer.Enums.DocumentTypeEnum.InternalWarehouseRelease == documentType.Type)
                    )
                {
                    dto.DocumentNumerationShortcut.SetAttribute("IsFocused", false);
                    dto.ContractorId.SetAttribute("IsFocused", false);
                    dto.DocumentTypeShortcut.SetAttribute("IsFocused", false);
                    dto.IssueDate.SetAttribute("IsFocused", true);
                }
                
            }

            var uiOperationResult = metadataDTOFactory.GetResult(dto, args);

            return uiOperationResult;
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            // No DTO is built; the other two parts of the result are null.
            return new UIOperationResult(args, null, null);
        }
        
        /// <summary>
        /// Only the InventoryDocument root is listed, and a new array is built on each access.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot("InventoryDocument")
        };
    }
}
