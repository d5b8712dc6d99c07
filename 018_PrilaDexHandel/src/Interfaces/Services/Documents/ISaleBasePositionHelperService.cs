/*
 * Declares helpers for sale document positions: two overloads update a full or light position from
 * its document and product, and two members choose a VAT rate, as an id for a product or as a rate
 * for a new position.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    public interface ISaleBasePositionHelperService
    {
        /// <summary>
        /// The parent product defaults to null, so callers may leave it out.
        /// </summary>
        SaleBasePosition UpdateSaleBasePosition(SaleBasePosition position, SaleBaseDocument document, Product product, Product parentProduct = null);
        SaleBasePositionLight UpdateSaleBasePosition(SaleBasePositionLight position, SaleBaseDocument document, Product product, Product parentProduct = null);
        int GetDomesticVatRateId(SaleBaseDocument doc, Product product);
        VatRate GetVatRateForNewPosition(SaleBaseDocument document);
    }
}
