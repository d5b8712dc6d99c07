/*
 * Persistent group of inventory items with a unique code, a name and an optional default product
 * label, plus the items that reference it through an association. OnSaving refuses to store a
 * group with an empty code or name by throwing RequiredPropertyValueMissing. Deletions are
 * physical, not deferred.
 */
using System;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionInventoryItemGroup : XPCustomObject
    {
        private int fID;
        private string fCode;
        private string fName;
        private ProductionProductLabel fDefaultProductLabel;

        public ProductionInventoryItemGroup(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>(nameof(ID), ref fID, value); }
        }

        /// <summary>
        /// The unique index means two groups cannot share a Code in the database, and the column
        /// holds at most 40 characters.
        /// </summary>
        [Indexed(Name = "iCode_ProductionInventoryItemGroup", Unique = true)]
        [Size(40)]
        [DisplayName("Kod")]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>(nameof(Code), ref fCode, value); }
        }

        [DisplayName("Nazwa")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>(nameof(Name), ref fName, value); }
        }

        /// <summary>
        /// Domyślna etykieta dla wyrobu
        /// </summary>
        [Association(@"ProductionInventoryItemGroupReferencesProductionProductLabel")]
        public ProductionProductLabel DefaultProductLabel
        {
            get { return fDefaultProductLabel; }
            set { SetPropertyValue<ProductionProductLabel>(nameof(DefaultProductLabel), ref fDefaultProductLabel, value); }
        }

        /// <summary>
        /// Inverse end of the association of the same name declared on ProductionInventoryItem;
        /// GetCollection loads it on demand.
        /// </summary>
        [Association(@"ProductionInventoryItemReferencesProductionInventoryItemGroup")]
        public XPCollection<ProductionInventoryItem> ProductionInventoryItems
        {
            get { return GetCollection<ProductionInventoryItem>(nameof(ProductionInventoryItems)); }
        }


        protected override void OnSaving()
        {
            // Deleted groups pass without checks. Code is tested before Name, so a group missing
            // both reports only the code. Null and empty strings fail, but whitespace does not.
            if (!this.IsDeleted)
            {
                if (String.IsNullOrEmpty(Code))
                {
                    throw new RequiredPropertyValueMissing("Grupy", "Kod");
                }

                if (String.IsNullOrEmpty(Name))
                {
                    throw new RequiredPropertyValueMissing("Grupy", "Nazwa");
                }
            }
        }
    }
}
