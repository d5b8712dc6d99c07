/*
 * Product summary record whose constructor sets every string property to empty and InventoryState
 * to 0.
 */
namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class ProductShortInfo
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public double InventoryState { get; set; }

        private string vatRate;
        public string VatRate
        {
            get
            {
                // Null is read back as empty: after VatRate = null, the getter returns
                // string.Empty while the field stays null.
                if (vatRate == null)
                    return string.Empty;
                else
                    return vatRate;
            }
            set { vatRate = value; }
        }

        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public short VatRateType { get; set; }

        public ProductShortInfo()
        {
            Tag = string.Empty;
            Shortcut = string.Empty;
            Name = string.Empty;
            VatRate = string.Empty;
            InventoryState = 0;
        }
    }
}
