/*
 * Builds e-archive invoice data for a document id in two ways: as a versioned invoice DTO filled
 * by a factory-chosen invoice service, or as a V3 XML payload with its document number and index
 * file name. Each dependency is lazy, so it is resolved only when a method first uses it. The
 * public XML overloads share one private method and differ only in whether a batch context is
 * passed to the XML service.
 */
using PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.Interfaces;
using Symfonia.PL.Common.eArchive.DTO;
using System;
using PrilaDex.Handel.BusinessLayer.Enums;
using Symfonia.PL.Common.eArchive.DTO.FA3;

namespace PrilaDex.Handel.ApplicationLayer.Services.EArchive
{
    public class SaleDocumentToEArchiveInvoiceService : IInvoiceDataService
    {
        /// <summary>
        /// Each Lazy resolves its service on the first Value access and reuses it for later calls.
        /// </summary>
        private Lazy<IEArchiveInvoiceServiceFactory> _eArchiveInvoiceServiceFactory;
        private Lazy<IKsefDocumentXmlRepository> _ksefDocumentXmlRepository;
        private Lazy<IKsefInvoiceImportEksportService> _ksefInvoiceImportEksportService;

        public SaleDocumentToEArchiveInvoiceService(
            Lazy<IEArchiveInvoiceServiceFactory> eArchiveInvoiceServiceFactory,
            Lazy<IKsefDocumentXmlRepository> ksefDocumentXmlRepository,
            Lazy<IKsefInvoiceImportEksportService> ksefInvoiceImportEksportService
            )
        {
            _eArchiveInvoiceServiceFactory = eArchiveInvoiceServiceFactory;
            _ksefDocumentXmlRepository = ksefDocumentXmlRepository;
            _ksefInvoiceImportEksportService = ksefInvoiceImportEksportService;
        }

        /// <summary>
        /// The `as` casts in these three wrappers give null if the factory's service creates a DTO
        /// of a different type.
        /// </summary>
        public Faktura GetById(int id, InvoiceBoundEnumType invoiceBoundType)
        {
           return GetById(id, EArchiveInvoiceVersions.V1, invoiceBoundType) as Faktura;
        }

        public FakturaV2 GetByIdV2(int id, InvoiceBoundEnumType invoiceBoundType)
        {
            return GetById(id, EArchiveInvoiceVersions.V2, invoiceBoundType) as FakturaV2;
        }

        public FakturaV3 GetByIdV3(int id, InvoiceBoundEnumType invoiceBoundType)
        {
            return GetById(id, EArchiveInvoiceVersions.V3, invoiceBoundType) as FakturaV3;
        }

        public FakturaXmlDtoV3 GetWithXmlByIdV3(int id, InvoiceBoundEnumType invoiceBoundType)
        {
            object context = null;
            // The null context is passed by ref only to meet the signature. With isBatchMode false
            // it is never handed on.
            return GetWithXmlByIdV3(id, invoiceBoundType, ref context, isBatchMode: false);
        }

        public FakturaXmlDtoV3 GetWithXmlByIdV3(int id, InvoiceBoundEnumType invoiceBoundType, ref object batchContext)
        {
            // The caller's batchContext is passed by ref to the XML service, so any change it
            // makes is seen by the caller across calls.
            return GetWithXmlByIdV3(id, invoiceBoundType, ref batchContext, isBatchMode: true);
        }

        private FakturaXmlDtoV3 GetWithXmlByIdV3(int id, InvoiceBoundEnumType invoiceBoundType, ref object batchContext, bool isBatchMode)
        {
            // Only Sale maps to SaleDocument; every other bound type maps to PurchaseDocument.
            var invoiceBoundMappingType = invoiceBoundType == InvoiceBoundEnumType.Sale
                ? DocumentBaseTypeEnum.SaleDocument
                : DocumentBaseTypeEnum.PurchaseDocument;

            var xmlInvoice = isBatchMode
            ? _ksefInvoiceImportEksportService.Value.GetOrCreateInvoiceXmlV3ForSubmission(id, invoiceBoundMappingType, ref batchContext)
            : _ksefInvoiceImportEksportService.Value.GetOrCreateInvoiceXmlV3ForSubmission(id, invoiceBoundMappingType);

            // Read before the null check so that the exception message can name the document.
            var invoiceNumber = _ksefDocumentXmlRepository.Value.GetDocumentNumber(id);

            if (xmlInvoice == null)
            {
                throw new Exception($"Dokument '{invoiceNumber}' zawiera nieprawidłowy XML. Wykonaj raport naprawczy i spróbuj ponownie wysłać dokument.");
            }

            // For example, id 15 with number "FV-1" gives "15_FV-1.xml".
            var indexFileName = $"{id}_{invoiceNumber}.xml";
            return new FakturaXmlDtoV3
            {
                DocumentId = id,
                InvoiceBoundEnumType = invoiceBoundType,
                InvoiceNumber = invoiceNumber,
                XmlContent = xmlInvoice,
                IndexFileName = indexFileName
            };
        }

        /// <summary>
        /// The service is chosen by version, and then it creates an empty DTO and fills it in place
        /// from the document id and bound type.
        /// </summary>
        private IFakturaDTO GetById(int id, EArchiveInvoiceVersions version, InvoiceBoundEnumType invoiceBoundType)
        {
            var invoiceService = _eArchiveInvoiceServiceFactory.Value.GetInvoiceService(version);
            var invoice = invoiceService.CreateInvoice();

            invoiceService.FillInvoice(invoice, id, invoiceBoundType);
            return invoice;
        }
    }
}
