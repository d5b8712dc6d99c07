using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Attributes;

namespace PrilaDex.Forte.Handel.Products.Interfaces.DTO
{
    /// <summary>
    /// Flat list row for one product; stock amounts are nullable decimals, so null means no value
    /// was loaded rather than zero stock.
    /// </summary>
    public class ProductCardIndexDTO
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Shortcut { get; set; }

        public string Barcode { get; set; }
        
        /// <summary>
        /// Symbol PKWiU
        /// </summary>
        public string PKWiU { get; set; }

        /// <summary>
        /// Kod VAT
        /// </summary>
        public int VatRateValue { get; set; }

        /// <summary>
        /// Stawka VAT np. 23, 5 itp.
        /// </summary>
        public string VatRate { get; set; }

        /// <summary>
        /// Stan magazynowy (tw_StanMag)
        /// </summary>
        public decimal? InventoryState { get; set; }

        /// <summary>
        /// Dostępne do sprzedaży (tw_StanHandlowy)
        /// </summary>
        public decimal? TradeState { get; set; }

        public decimal? twStanHandlDom { get; set; }

        public decimal? twStanDom { get; set; }

        /// <summary>
        /// Profil stanów
        /// </summary>
        public string InventoryCode { get; set; }

        /// <summary>
        /// Ścieżka katalogu
        /// </summary>
        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }

        public int ProductKindId { get; set; }

        /// <summary>
        /// Nazwa profilu
        /// </summary>
        [CardIndexKindProperty]
        public string ProductKindName { get; set; }

        /// <summary>
        /// Czy aktywny
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Kod CN
        /// </summary>
        public string CnCode { get; set; }

        /// <summary>
        /// Held as text even though the note lists numeric codes; TypeId below holds a short.
        /// </summary>
        public string ProductType { get; set; }   // Typ towaru 0,1,2,4,9

        public short TypeId { get; set; }

        public string Unit { get; set; }


    }
}
