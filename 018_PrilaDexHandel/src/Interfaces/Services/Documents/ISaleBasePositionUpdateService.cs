/*
 * Contract for filling sale positions from a product and choosing their VAT rates. The update
 * overloads mirror each other for full and light positions, each returning the same form, with the
 * parent product optional and defaulting to null. The VAT members return either a rate entity for
 * a new position or integer rate ids, and the domestic rate can optionally take a product.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ISaleBasePositionUpdateService
    {
        SaleBasePosition UpdateSaleBasePosition(SaleBasePosition position, SaleBaseDocument document, Product product, Product parentProduct = null);

        SaleBasePositionLight UpdateSaleBasePosition(SaleBasePositionLight position, SaleBaseDocument document, Product product, Product parentProduct = null);
        VatRate GetVatRateForNewPosition(SaleBaseDocument document);
        int GetDomesticVatRateId(SaleBaseDocument doc, Product product = null);
        int GetVatRateIdForPosition(SaleBaseDocument doc, int? productVatRateId);
        }
}
