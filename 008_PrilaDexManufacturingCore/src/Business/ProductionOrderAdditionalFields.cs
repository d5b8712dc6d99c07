/*
 * Stores one value of an additional field for a production order as an XPO row. The row links the
 * order to the field definition and keeps the value as text of at most 150 characters. Nothing is
 * checked or stamped on construction or save.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Deleting the object removes its row at once, since deferred deletion is disabled.
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionOrderAdditionalFields : XPCustomObject
    {
        #region Private Fields
        int fID;
        ProductionOrder fOrderID;
        ProductionAdditionalFields fAdditionalFieldsID;
        string fValue;
        #endregion

        #region Public Properties
        #region Id
        /// <summary>
        /// A database-generated identity, which stays 0 until the object is first committed.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion

        #region ProductionOrder
        [Association("ProductionOrderAdditionalFieldsReferencesProductionOrder")]
        public ProductionOrder OrderID
        {
            get { return fOrderID; }
            set { SetPropertyValue<ProductionOrder>("OrderID", ref fOrderID, value); }
        }
        #endregion

        #region AdditionalFields
        /// <summary>
        /// The field definition and the order are two separate associations. This class does not
        /// stop the same pair of order and field from being stored twice.
        /// </summary>
        [Association("ProductionOrderAdditionalFieldsReferencesProductionAdditionalFields")]
        public ProductionAdditionalFields AdditionalFieldsID
        {
            get { return fAdditionalFieldsID; }
            set { SetPropertyValue<ProductionAdditionalFields>("AdditionalFieldsID", ref fAdditionalFieldsID, value); }
        }
        #endregion

        #region Value
        /// <summary>
        /// The value is kept as text whatever the field definition describes, and the column holds
        /// at most 150 characters.
        /// </summary>
        [Size(150)]
        public string Value
        {
            get { return fValue; }
            set { SetPropertyValue<string>("Value", ref fValue, value); }
        }
        #endregion
        #endregion

        public ProductionOrderAdditionalFields(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
