// The VAT rate choice of SaleBasePositionUpdateService that its own file calls (GetVatRateForNewPosition,
// ShoudSetZeroVatRate) and the codes it compares with (DocumentType.SaleExportPz/Wz, the exempt rate's
// subtype): the same rules as SaleBasePositionHelperService, with the export sale documents in place of RZS.
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class SaleBasePositionUpdateService
    {
        /// <summary>Base types (BaseDocument.BaseType) of the export sale documents.</summary>
        protected static class DocumentType
        {
            public const short SaleExportPz = (short)DocumentTypeEnum.RZS;
            public const short SaleExportWz = (short)DocumentTypeEnum.FakturaEksportowa;
        }

        /// <summary>Subtypes of the stored VAT rates (IVatRatesRepository.GetBySubTyp).</summary>
        protected static class DefaultDataReader
        {
            public static class DefaultDictionaryData
            {
                public static class VatRates
                {
                    public static class SubTyp
                    {
                        public const short TaxRateExempt = (short)VatRateTypeEnum.ZW;
                    }
                }
            }
        }

        /// <summary>
        /// A document not subject to VAT gets NP; zero-rate WDT, the export documents and UPR get the zero
        /// rate; anything else the default rate.
        /// </summary>
        public VatRate GetVatRateForNewPosition(SaleBaseDocument document)
        {
            if (!document.ShouldVatBeSubjected())
            {
                return vatRatesRepository.GetNP();
            }

            return ShoudSetZeroVatRate(document, null)
                ? vatRatesRepository.GetBySubTyp(3) ?? vatRatesRepository.GetDefault()
                : vatRatesRepository.GetDefault();
        }

        /// <summary>
        /// WDT or FA with a zero-rate document type, any UPR, and an export document unless the product's
        /// own rate is NP (a service outside VAT stays NP).
        /// </summary>
        private bool ShoudSetZeroVatRate(SaleBaseDocument document, int? productVatRateId)
        {
            var zeroRateType = documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value)?.ZeroVatRate == true;
            bool export = document.BaseType.Value == DocumentType.SaleExportPz || document.BaseType.Value == DocumentType.SaleExportWz;

            return (document.IsOfDocumentType(DocumentTypeEnum.WDT) || document.IsOfDocumentType(DocumentTypeEnum.FA)) && zeroRateType
                || document.IsOfDocumentType(DocumentTypeEnum.UPR)
                || export && (productVatRateId == null || productVatRateId != vatRatesRepository.GetNP()?.Id);
        }
    }
}
