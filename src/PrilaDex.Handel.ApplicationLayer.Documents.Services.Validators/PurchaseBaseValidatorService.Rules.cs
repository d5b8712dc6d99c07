// The checks of PurchaseBaseValidatorService that its part file calls and does not hold
// (ValidateJpkV7MkAttrForSmallTaxPayerMustBeChecked, ValidateJpkV7VatRRAttribute, IsVatRateInvalidWhenDocumentIsRR),
// written from the messages PurchaseDocumentMessages keeps for them, the VAT RR base types the purchase VAT rate
// choice uses (VatCalculationService) and the RR flag of the VAT rates.
using System;
using System.Linq;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public partial class PurchaseBaseValidatorService
    {
        /// <summary>
        /// A purchase registered by the cash method (register method "Kasowo", the small taxpayer's method)
        /// should carry the JPK_V7 attribute MK.
        /// </summary>
        private void ValidateJpkV7MkAttrForSmallTaxPayerMustBeChecked(PurchaseBaseDocument doc)
        {
            if (doc.RegisterMethod.Value == (int)BookRegisterMethodEnum.CashBasis && !HasJpkV7Attribute(doc, "MK"))
            {
                doc.JPK_V7.AddWarning(PurchaseDocumentMessages.JpkV7MkAttrNotChecked);
            }
        }

        /// <summary>A VAT RR invoice (or its correction) should carry the JPK_V7 attribute VAT_RR.</summary>
        private void ValidateJpkV7VatRRAttribute(PurchaseBaseDocument doc)
        {
            if (IsVatRRDocument(doc) && !HasJpkV7Attribute(doc, "VAT_RR"))
            {
                doc.JPK_V7.AddWarning(PurchaseDocumentMessages.JpkV7VatRRAttrNotChecked);
            }
        }

        /// <summary>Every position of a VAT RR invoice takes one of the RR rates.</summary>
        private bool IsVatRateInvalidWhenDocumentIsRR(VatRate vatRate, PurchaseBaseDocument doc)
        {
            return IsVatRRDocument(doc) && !vatRate.IsRR;
        }

        private static bool IsVatRRDocument(PurchaseBaseDocument doc)
        {
            return doc.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseInvoiceRR
                || doc.BaseType.Value == (short)DokumentSymbolFlaga.PurchaseInvoiceRRCorrection;
        }

        /// <summary>The attributes are one comma separated list ("B_SPV, K_17"), as the JPK_V7 service reads it.</summary>
        private static bool HasJpkV7Attribute(PurchaseBaseDocument doc, string attribute)
        {
            return (doc.JPK_V7.Value ?? string.Empty).Split(',').Any(a => a.Trim() == attribute);
        }
    }
}
