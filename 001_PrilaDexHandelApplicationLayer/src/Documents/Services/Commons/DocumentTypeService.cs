/*
 * Answers whether a document type is a correction type, or an advance invoice correction type, by
 * looking it up in fixed arrays of enum values. The int overloads compare the id against each
 * member's underlying integer value.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
  public class DocumentTypeService : IDocumentTypeService
  {
    /// <summary>
    /// Correction types recognised by both IsCorrectionDocType overloads; a type not listed here is
    /// treated as a non-correction type.
    /// </summary>
    private readonly DocumentTypeEnum[] _correctionDocTypes = new DocumentTypeEnum[11]
    {
      DocumentTypeEnum.cInvoice_KOR_ZAL,
      DocumentTypeEnum.cInvoice_KOR_ZBY,
      DocumentTypeEnum.cSalesReceipt_KOR,
      DocumentTypeEnum.cCashInvoice_KOR,
      DocumentTypeEnum.cCashInvoice_KOR_POS,
      DocumentTypeEnum.cPurchaseInvoice_KOR,
      DocumentTypeEnum.cPurchaseInvoice_KOR_ZAL,
      DocumentTypeEnum.cForeignOrder_KOR,
      DocumentTypeEnum.cOffer_KOR,
      DocumentTypeEnum.cPurchaseReceipt_KOR,
      DocumentTypeEnum.cWZ_KOR
    };

    /// <summary>
    /// Advance invoice corrections. Both entries are also in the correction list above, so any id
    /// that matches here also counts as a correction type.
    /// </summary>
    private readonly DocumentTypeEnum[] _advanceInvoiceCorrectionDocTypes = new DocumentTypeEnum[2]
    {
      DocumentTypeEnum.cInvoice_KOR_ZAL,
      DocumentTypeEnum.cPurchaseInvoice_KOR_ZAL
    };

    public bool IsCorrectionDocType(DocumentTypeEnum docType)
    {
      return _correctionDocTypes.Any((DocumentTypeEnum a) => a == docType);
    }

    public bool IsCorrectionDocType(int docTypeId)
    {
      return _correctionDocTypes.Any((DocumentTypeEnum t) => (int)t == docTypeId);
    }

    public bool IsAdvanceInvoiceCorrectionDocType(int docTypeId)
    {
      return _advanceInvoiceCorrectionDocTypes.Any((DocumentTypeEnum t) => (int)t == docTypeId);
    }
  }
}
