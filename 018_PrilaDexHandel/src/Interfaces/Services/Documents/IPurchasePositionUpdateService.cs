/*
 * Contract for updating purchase-document positions from a product and for clearing the
 * manually-modified flag on positions. The two update overloads take a position, its document and
 * the product, and return a position of the same form, full or light. In both, the parent product
 * is optional and defaults to null. The reset operations differ in scope: one position by node id,
 * every position, the positions with one VAT rate, or a chosen subset. Each reset receives the
 * document and its light positions.
 */
using System.Collections.Generic;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface IPurchasePositionUpdateService
    {
        PurchasePosition UpdatePurchasePosition(PurchasePosition position, PurchaseDocument document, Product product, Product parentProduct = null);
        PurchasePositionLight UpdatePurchasePosition(PurchasePositionLight position, PurchaseDocument document, Product product, Product parentProduct = null);
        IList<PurchasePositionLight> ResetPositionIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, int positionNodeId, int? oldVatRateId = null);
        /// <summary>
        /// The previous summative-VAT-method setting is passed as an int, alongside the document's
        /// light VAT rates.
        /// </summary>
        void ResetAllPositionsIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<VatRateLight> vatRates, int oldIsSummativeVATCalculationMethod);
        void ResetAllPositionsIsManuallyModifiedFlagWithoutRecalculation(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<VatRateLight> vatRates);
        void ResetPositionWithVatRateIdIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, VatRateLight vatRate);
        void ResetSelectedPositionsIsManuallyModifiedFlag(PurchaseDocument document, IList<PurchasePositionLight> documentPositions, IList<PurchasePositionLight> selectedPositions, IList<VatRateLight> documentVatRates);
    }
}
