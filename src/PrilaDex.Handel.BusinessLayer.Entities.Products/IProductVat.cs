// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.BusinessLayer.Entities.Products
{
    /// <summary>
    /// A product that carries a VAT rate (articles, services, packagings, margin services and sets
    /// with their own price).
    /// </summary>
    public interface IProductVat
    {
        int? VatRateId { get; set; }
        VatRate VatRate { get; set; }
        string FiscalName { get; set; }
        string PKWiU { get; set; }
    }
}
