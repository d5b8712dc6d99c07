/*
 * Flat counterpart of ProfitabilityPosition: the same thirteen values as plain auto-properties of
 * primitive types, on top of LightDataRow.
 */
using PrilaDex.Common.Metadata.API.Services;
                 
                 

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class ProfitabilityPositionLight : LightDataRow
    {
        
        /// <summary>
        /// Names the properties in declaration order; each entry matches a property of this class
        /// and a GetProp key of ProfitabilityPosition, so adding a property means adding its name
        /// here too.
        /// </summary>
        protected static readonly string[] LocalProps = new[] { "Id", "OrdinalNumber", "Code", "Description", "Quantity", "BasePrice", "PurchasePrice", "SellingPrice", "PurchaseCost", "Margin", "Overhead", "NetValue", "NetProfit"};

        /// <summary>
        /// Static, so the column list can be read without an instance; it returns the LocalProps
        /// array itself.
        /// </summary>
        public static string[] Props
        {
            get { return LocalProps; }
        }

        public int Id { get; set; }
    
        public int OrdinalNumber { get; set; }
    
        public string Code { get; set; }
    
        public string Description { get; set; }
    
        public double Quantity { get; set; }
    
        public decimal BasePrice { get; set; }
    
        public decimal PurchasePrice { get; set; }
    
        public decimal SellingPrice { get; set; }
    
        public decimal PurchaseCost { get; set; }
    
        public decimal Margin { get; set; }
    
        public decimal Overhead { get; set; }
    
        public decimal NetValue { get; set; }
    
        public decimal NetProfit { get; set; }
        
    }
}
