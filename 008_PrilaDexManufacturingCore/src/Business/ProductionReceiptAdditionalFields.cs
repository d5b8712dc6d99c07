/*
 * Stores one value of an additional field for a production receipt as an XPO row. The row links
 * the receipt to the field definition and keeps the value as text of at most 150 characters. No
 * checks or stamps run on construction or save, and deleting the object removes its row
 * immediately.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionReceiptAdditionalFields : XPCustomObject
    {
        #region Private Fields
        int fID;
        ProductionReceipt fReceiptID;
        ProductionAdditionalFields fAdditionalFieldsID;
        string fValue;
        #endregion

        #region Public Properties

        #region Id
        /// <summary>
        /// The database assigns the identity, so a new object reads 0 until its first commit.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        #endregion

        #region Receipt
        [Association("ProductionReceiptAdditionalFieldsReferencesProductionReceipt")]
        public ProductionReceipt ReceiptID
        {
            get { return fReceiptID; }
            set { SetPropertyValue<ProductionReceipt>("ReceiptID", ref fReceiptID, value); }
        }
        #endregion

        #region AdditionalFields
        /// <summary>
        /// The field definition and the receipt are separate associations. This class does not
        /// prevent one field from being stored twice for the same receipt.
        /// </summary>
        [Association("ProductionReceiptAdditionalFieldsReferencesProductionAdditionalFields")]
        public ProductionAdditionalFields AdditionalFieldsID
        {
            get { return fAdditionalFieldsID; }
            set { SetPropertyValue<ProductionAdditionalFields>("AdditionalFieldsID", ref fAdditionalFieldsID, value); }
        }
        #endregion

        #region Value
        /// <summary>
        /// Every value is kept as text no longer than 150 characters, whatever type the field
        /// definition describes.
        /// </summary>
        [Size(150)]
        public string Value
        {
            get { return fValue; }
            set { SetPropertyValue<string>("Value", ref fValue, value); }
        }
        #endregion
        #endregion

        public ProductionReceiptAdditionalFields(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
