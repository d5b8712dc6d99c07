/*
 * Decides whether a document's contractor, receiver or non-payer contractor may be cleared, and
 * clears them by delegating to methods on the document. Contractor and receiver checks share one
 * rule. Clearing is possible only in edit mode, and for a sale document only while its related
 * receipt, loaded through the sale document repository, has no contractor. The Clear methods do no
 * checks of their own, so callers are expected to ask the matching Can method first.
 */
using PrilaDex.Handel.ApplicationLayer.Metadata.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
  public class DocumentContractorClearer : IDocumentContractorClearer
  {
    private readonly ISaleDocumentRepository saleDocumentRepository;

    public DocumentContractorClearer(ISaleDocumentRepository saleDocumentRepository)
    {
      this.saleDocumentRepository = saleDocumentRepository;
    }

    /// <summary>
    /// Shared rule: false outside edit mode. A sale document without a related receipt passes; one
    /// with a receipt passes only if that receipt has no ContractorId. Any other document type
    /// passes.
    /// </summary>
    private bool CanClearDocumentContractorOrReceiver(BaseDocument baseDoc, bool editMode)
    {
      if (!editMode)
      {
        return false;
      }
      if (baseDoc is SaleDocument document)
      {
        PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument relatedReceipt = document.GetRelatedReceipt();
        if (relatedReceipt == null)
        {
          return true;
        }
        return !saleDocumentRepository.Get(relatedReceipt.Id.Value).ContractorId.HasValue;
      }
      return true;
    }

    public bool CanClearDocumentContractor(BaseDocument baseDoc, bool editMode)
    {
      if (!baseDoc.CanChangeContractor())
      {
        return false;
      }
      return CanClearDocumentContractorOrReceiver(baseDoc, editMode);
    }

    public void ClearDocumentContractor(BaseDocument baseDoc, bool editMode)
    {
      baseDoc.ClearContractor();
    }

    public bool CanClearDocumentReceiver(TradeBaseDocument tradeBaseDoc, bool editMode)
    {
      if (!tradeBaseDoc.CanChangeReceiver())
      {
        return false;
      }
      return CanClearDocumentContractorOrReceiver(tradeBaseDoc, editMode);
    }

    public void ClearDocumentReceiver(TradeBaseDocument tradeBaseDoc, bool editMode)
    {
      tradeBaseDoc.ClearReceiver();
    }

    /// <summary>
    /// Only sale and purchase documents that are flagged as non-payer contractor documents qualify.
    /// The document's own CanChangeNonPayerContractor then decides. editMode is not consulted here.
    /// </summary>
    public bool CanClearDocumentNonPayerContractor(TradeBaseDocument tradeBaseDoc, bool editMode)
    {
      bool canClear = false;
      if (tradeBaseDoc is SaleDocument || tradeBaseDoc is PurchaseDocument)
      {
        if (tradeBaseDoc.IsNonPayerContractorDocument.Value)
        {
          canClear = tradeBaseDoc.CanChangeNonPayerContractor();
        }
      }
      return canClear;
    }

    public void ClearDocumentNonPayerContractor(TradeBaseDocument tradeBaseDoc, bool editMode)
    {
      tradeBaseDoc.ClearNonPayerContractor();
    }
  }
}
