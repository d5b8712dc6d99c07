/*
 * Turns one HM_Substitutes entry into a grid row. The constructor reads the substitute's item, its
 * stock at the given site and its price once, through the passed UnitOfWork. The properties then
 * hold plain values for display, and IsExcluded stays false until the caller sets it.
 */
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Services;

namespace PrilaDex.Manufacturing.UI.UI
{
    public class SubstituteExclusionModel
    {
        public readonly UnitOfWork _uow;

        public SubstituteExclusionModel(HM_Substitutes substitute, UnitOfWork uow,
            ProductionSites sourceSite)
        {
            _uow = uow;
            SubstituteId = substitute.Id;
            // The ratio is shown as text against one unit of the base item, so a
            // QuantitySubstitute of 2.5 reads "1 : 2.5".
            SubstituteQuantity = "1 : " + substitute.QuantitySubstitute.ToString();
            SubstituteUnitOfMeasure = substitute.UoMBase;
            var hmSubstitute =
                (ProductionInventoryItem)uow.GetObjectByKey(typeof(ProductionInventoryItem), substitute.IdTwSubstitute, true);
            SubstituteProductName = hmSubstitute.ItemName;
            SubstituteProductCode = hmSubstitute.ItemCode;
            CurrentStock = Inventory.GetCurrentStock(_uow, substitute.IdTwSubstitute, sourceSite.ID);
            InventoryName = sourceSite.Description;
            // FirstOrDefault leaves the price at 0 when no inventory item has a matching HMID.
            ItemPrice = _uow.Query<ProductionInventoryItem>().Where(c => c.HMID == substitute.IdTwSubstitute)
                .Select(c => c.Price).FirstOrDefault();
        }
        public decimal ItemPrice { get; set; }
        public decimal CurrentStock { get; set; }
        public string InventoryName { get; set; }
        public int SubstituteId { get; set; }
        public bool IsExcluded { get; set; }
        public string SubstituteProductCode { get; set; }
        public string SubstituteProductName { get; set; }
        public string SubstituteQuantity { get; set; }
        public string SubstituteUnitOfMeasure { get; set; }
    }
}
