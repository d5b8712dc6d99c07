/*
 * Maps table ProductionCooperantInventoryPoz in the MF schema. Each row points at one
 * ProductionCooperantInventory and holds an item id, a decimal quantity, a unit, a description and
 * an int State. The CooperantInventory reference has no Association attribute, and the header
 * class exposes no collection of these rows, so they are found by querying on CooperantInventory.
 */
using DevExpress.Xpo;
using System;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionCooperantInventoryPoz")]
    public class ProductionCooperantInventoryPoz : XPLiteObject
    {
        private int fId;
        private ProductionCooperantInventory fCooperantInventory;
        
        private int fItemId;
        private decimal fQTY;
        private String fItemUoM;
        private String fDescription;
        private int fState;

        public ProductionCooperantInventoryPoz(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int Id { get => fId; set => SetPropertyValue<int>("Id", ref fId, value); }


        /// <summary>
        /// Stored in column CooperantInventoryId; XPO loads the header object from that key.
        /// </summary>
        [Persistent("CooperantInventoryId")]
        public ProductionCooperantInventory CooperantInventory { get => fCooperantInventory; set => SetPropertyValue<ProductionCooperantInventory>("CooperantInventory", ref fCooperantInventory, value); }

        public int ItemId { get => fItemId; set => SetPropertyValue<int>("ItemId", ref fItemId, value); }
        /// <summary>
        /// decimal, unlike the double quantities in the HM classes, so values such as 0.1 are kept
        /// exactly.
        /// </summary>
        public decimal QTY { get => fQTY; set => SetPropertyValue<decimal>("QTY", ref fQTY, value); }
        public String ItemUoM { get => fItemUoM; set => SetPropertyValue<String>("ItemUoM", ref fItemUoM, value); }
        public String Description { get => fDescription; set => SetPropertyValue<String>("Description", ref fDescription, value); }
        public int State { get => fState; set => SetPropertyValue<int>("State", ref fState, value); }
    }
}
