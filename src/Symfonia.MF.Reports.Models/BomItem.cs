using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using Symfonia.MF.Reports.Entities;
using Symfonia.MF.Reports.Models.Delivery;

namespace Symfonia.MF.Reports.Models
{
    /// <summary>
    /// A material of a production order's bill of materials: the product, the warehouse it is issued from,
    /// its stock there, its deliveries and the quantity already issued.
    /// </summary>
    public class BomItem
    {
        public int Id { get; set; }

        public int OrderId { get; set; }

        /// <summary>The line's number in the bill of materials.</summary>
        public int LP { get; set; }

        public ProductsView Product { get; set; }

        public string ItemUoM { get; set; }

        public string Comments { get; set; }

        public BomItemState BomItemState { get; set; }

        /// <summary>The warehouse the material is issued from.</summary>
        public int InventoryId { get; set; }

        /// <summary>The material's stock in the warehouses.</summary>
        public ObservableCollection<InventoryState> InventoryStates { get; set; }

        public InventoryState SelectedInventory { get; set; }

        public ObservableCollection<Delivery.Delivery> Deliveries { get; set; }

        /// <summary>The quantity issued to the order (on issue documents and their corrections).</summary>
        public decimal QTYCollected { get; set; }

        /// <summary>The number of stock documents of the material for the order.</summary>
        public int DocumentCount { get; set; }

        /// <summary>The quantity the worker is about to issue.</summary>
        public double QuantityToRelease { get; set; }

        public bool IsQtyToReleaseGreaterThanZero => QuantityToRelease > 0;

        /// <summary>Whether the worker ticked the line.</summary>
        public bool IsSelected { get; set; }

        /// <summary>The quantity by which the worker corrects what was issued for the line (negative gives back).</summary>
        public double QtyToCorrection { get; set; }

        /// <summary>The same as <see cref="QtyToCorrection"/>.</summary>
        public double CorrectionQuantity { get => QtyToCorrection; set => QtyToCorrection = value; }

        public bool IsQtyToCorrectionGreaterThanZero => QtyToCorrection > 0;

        private ICollection<ProductionInventory> _productionInventory;

        /// <summary>The stock document lines (issues and their corrections) of this BOM line; read from the
        /// production database the first time they are asked for.</summary>
        public ICollection<ProductionInventory> ProductionInventory
        {
            get
            {
                if (_productionInventory == null)
                {
                    using (var db = new Data.DbContext.ProductionDbContext())
                        _productionInventory = db.ProductionInventorys.AsNoTracking().Where(x => x.BOMLineID == Id).ToList();
                }
                return _productionInventory;
            }
            set => _productionInventory = value;
        }
    }

    /// <summary>Where a line of the bill of materials comes from: the order, the worker, or the ERP (erased there).</summary>
    public enum BomItemState
    {
        Unknow,
        NewBom,
        Added,
        HMErased
    }

    /// <summary>The stock of a product in a warehouse and the quantity of it issued to the order.</summary>
    public class InventoryState
    {
        public int InventoryID { get; set; }

        public string InventoryCode { get; set; }

        public int? ItemID { get; set; }

        public decimal? State { get; set; }

        public double QtyCollected { get; set; }

        /// <summary>Whether the warehouse is the one chosen for the material.</summary>
        public bool IsSelected { get; set; }
    }
}
