/*
 * Supplies UI metadata for sale documents: metadata the caller already holds is adjusted, and a
 * request without metadata gets an empty result. The adjustment rebuilds the SaleDocument DTO
 * through the metadata factory and, for New, Read and Edit operations, looks up the document type
 * by its shortcut to decide which fields may take focus. It then returns the factory result built
 * from the DTO.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Products.Services
{
    public class SaleDocumentUIMetadataService : IUIMetadataService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IFiscalizedDocumentHelperService fiscalizedDocumentHelperService;
        private readonly IDocumentTypeRepository documentTypeRepository;
        
        public SaleDocumentUIMetadataService(IMetadataDTOFactory metadataDTOFactory, 
            IFiscalizedDocumentHelperService fiscalizedDocumentHelperService, 
            IDocumentTypeRepository documentTypeRepository)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.fiscalizedDocumentHelperService = fiscalizedDocumentHelperService;
            this.documentTypeRepository = documentTypeRepository;
        }

        /// <summary>
        /// The presence of UIMetadata in the arguments is the only thing that selects between
        /// adjusting it and returning the empty result.
        /// </summary>
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            if (args.UIMetadata != null)
            {
                return ModifyUIMetadata(args);
            }
            else
            {
                return GetNewUIMetadata(args);
            }
        }

        private UIOperationResult ModifyUIMetadata(ExecuteUIOperationArgs args)
        {
            var saleDocument = metadataDTOFactory.Create<SaleDocument>(args, true);
            // Any other operation name skips the document-type lookup and the focus changes, and
            // the DTO is returned as built.
            bool isModificationOperationName = (args.OperationName == "New" || args.OperationName == "Read" || args.OperationName == "Edit");
            DocumentType docType=null;
            if (isModificationOperationName)
            {
                if(docType == null)
                {
                    // The type is found by the shortcut stored on the document; if the repository
                    // finds none, only the IsIssued flag can trigger the focus changes below.
                    docType = documentTypeRepository.GetByDocumentCode(saleDocument.DocumentTypeShortcut.Value);
                }

                // Example: an unissued document whose type resolves to Offer still has its header
                // fields unfocused, the same as an issued invoice would.
                if (saleDocument.IsIssued.Value || (docType != null && docType.Type == Handel.BusinessLayer.Enums.DocumentTypeEnum.InvoiceProForma) || (docType != null && docType.Type == Handel.BusinessLayer.Enums.DocumentTypeEnum.Offer))
                {
                    //Pole "Numeracja" - nieaktywne dla wystawionych dokumentów, lub dokumentów o typach Oferta i Pro-Forma
                    saleDocument.DocumentNumerationShortcut.SetAttribute("IsFocused", false);

                    //Pole "Skrót kontrahenta" - nieaktywne dla wystawionych dokumentów lub dokumentów o typach Oferta i Pro-Forma
                    saleDocument.ContractorId.SetAttribute("IsFocused", false);

                    //Pole "Typ dokumentu" - nieaktywne dla wystawionych dokumentów lub dokumentów o typach Oferta i Pro-Forma
                    saleDocument.DocumentTypeShortcut.SetAttribute("IsFocused", false);

                    // With the three header fields unfocused, focus is moved to the pay registry
                    // field, which stays editable.
                    saleDocument.PayRegistryId.SetAttribute("IsFocused", true);
                }
                

            }

            return metadataDTOFactory.GetResult(saleDocument, args);
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            // Both the result data and the last argument are null, so the caller receives no
            // metadata to apply.
            var result = new UIOperationResult(args, null /*resultData*/, null);
            return result;
        }

        /// <summary>
        /// Builds a new one-element array on every read, holding the SaleDocument root path.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "SaleDocument".JoinWithRoot()                    
                };
            }
        }
    }
}
