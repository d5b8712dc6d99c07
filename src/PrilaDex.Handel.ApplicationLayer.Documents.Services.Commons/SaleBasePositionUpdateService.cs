// The other half of 001's partial class SaleBasePositionUpdateService (Documents/Services/Commons), which no part
// of the first commit holds: the new-position VAT rate of ISaleBasePositionUpdateService and the zero-rate check
// its GetVatRateIdForPosition reads, made as SaleBasePositionHelperService makes them.
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class SaleBasePositionUpdateService
    {
        /// <summary>
        /// A document not subject to VAT gets NP, zero-rate WDT, RZS and UPR get ZW, anything else the default rate.
        /// </summary>
        public VatRate GetVatRateForNewPosition(SaleBaseDocument document)
        {
            if (!document.ShouldVatBeSubjected())
            {
                return vatRatesRepository.GetNP();
            }

            if ((document.IsOfDocumentType(DocumentTypeEnum.WDT)
                 && documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value)?.ZeroVatRate == true)
                || document.IsOfDocumentType(DocumentTypeEnum.RZS) || document.IsOfDocumentType(DocumentTypeEnum.UPR))
            {
                return vatRatesRepository.GetBySubTyp((short)VatRateTypeEnum.ZW);
            }

            return vatRatesRepository.GetDefault();
        }

        /// <summary>
        /// WDT and FA with a zero-rate document type, any UPR and any RZS take the zero rate, whatever the
        /// product's own rate.
        /// </summary>
        private bool ShoudSetZeroVatRate(SaleBaseDocument document, int? productVatRateId)
        {
            var documentType = documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);

            return document.IsOfDocumentType(DocumentTypeEnum.WDT) && documentType?.ZeroVatRate == true
                || document.IsOfDocumentType(DocumentTypeEnum.UPR)
                || document.IsOfDocumentType(DocumentTypeEnum.RZS)
                || document.IsOfDocumentType(DocumentTypeEnum.FA) && documentType?.ZeroVatRate == true;
        }
    }
}
