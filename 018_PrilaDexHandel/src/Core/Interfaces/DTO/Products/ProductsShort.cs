/*
 * Product summary record implementing IServerModeRecord. Its constructor fills every string with
 * empty text, sets IsActive to true and sets DefaultUnitMultiplier to 1. Equality and hashing use
 * Id alone, so two instances with the same Id but different names count as equal in Contains,
 * Distinct or dictionary keys.
 */
using PrilaDex.Common.Metadata.API.Interfaces;

namespace PrilaDex.Handel.Core.Interfaces.DTO.Products
{
    public class ProductsShort : IServerModeRecord
    {
        public int Id { get; set; }
        public string Tag { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public double InventoryState { get; set; }

        private string vatRate;
        public string VatRate 
        { 
            get {
                    // A null assignment is read back as string.Empty; the field itself keeps null.
                    if (vatRate == null)
                        return string.Empty;
                    else
                        return vatRate;
            }
            set { vatRate = value; }
        }
        public short VatRateType { get; set; }
        public string ItemType { get; set; }
        public string Unit { get; set; }
        public string DefaultUnit { get; set; }
        public double DefaultUnitMultiplier { get; set; }

        public ProductsShort()
        {
            Tag = string.Empty;
            Shortcut = string.Empty;
            Name = string.Empty;
            VatRate = string.Empty;
            InventoryState = 0;
            ItemType=string.Empty;
            IsActive = true;
            ItemType = string.Empty;
            BarCode = string.Empty;
            Unit = string.Empty;
            DefaultUnit = string.Empty;
            // Starts at 1 rather than the default 0.
            DefaultUnitMultiplier = 1;
        }

        public bool IsActive { get; set; }

        public string BarCode { get; set; }

        public override bool Equals(object obj)
        {
            var item = obj as ProductsShort;

            if (item == null)
            {
                return false;
            }

            // Id is the only identity: Id 5 named X equals Id 5 named Y. A null or any
            // non-ProductsShort object is never equal.
            return this.Id == item.Id;
        }
        public override int GetHashCode()
        {
            // Returns Id directly, matching Equals, so equal objects share a hash code.
            return this.Id;
        }
    }
}
