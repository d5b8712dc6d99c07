/*
 * Defines a configurable extra field with a data type, a caption, an optional list source and a
 * numeric context, which production orders and production receipts link to through two association
 * collections. Saving runs Validate through OnSaving. The save is rejected when the caption
 * repeats another record's caption in the same context or when Type is empty. All problems are
 * gathered in ValidationMessage and thrown as one exception. Deleting skips the check, and because
 * deferred deletion is off, the row is removed outright instead of being marked.
 */
using PrilaDex.Manufacturing.Core.BaseObjects;
using System;
using System.Linq;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    public class ProductionAdditionalFields : XPCustomObject
    {
        #region Fields

        private int fID;
        private string fType;
        private string fCaption;
        private string fListDataSource;
        private int fContext;

        [NonPersistent]
        public string ValidationMessage = "";

        #endregion Fields

        #region Constructors

        public ProductionAdditionalFields(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // A record being deleted is not checked, so the duplicate rule never blocks removing
            // one of two clashing records.
            if (IsDeleted == false)
            {
                if (!Validate())
                    throw new ValidationErrorMessage(ValidationMessage);
            }

            base.OnSaving();
        }

        #endregion Constructors

        #region Validation

        private bool Validate()
        {
            ValidationMessage = "";
            var result = true;

            // Loads every record of this type in the session, then filters in memory for the same
            // Caption and Context under a different ID. For example, saving Caption "Color" in
            // Context 1 fails if record 5 already has "Color" in Context 1, and passes if that
            // record is in Context 2. Two records with null captions in one context also match
            // each other.
            var productionAdditionalFieldArray = from g in new XPCollection<ProductionAdditionalFields>(Session) where g.Caption == Caption && g.ID != ID && g.Context == Context select g;
            if (productionAdditionalFieldArray.Count() > 0)
            {
                // Each clashing record adds its own line with its ID, Caption and Context, so the
                // message names every conflict rather than only the first.
                foreach (var productionAdditionalField in productionAdditionalFieldArray)
                    ValidationMessage += String.Format("\nZdublowana nazwa pola dodatkowego: {0} - '{1}' - {2} !", productionAdditionalField.ID, productionAdditionalField.Caption, productionAdditionalField.Context);
                result = false;
            }

            // This runs even when a duplicate was already found, so one failed save can report
            // both problems.
            if (string.IsNullOrEmpty(this.Type))
            {
                ValidationMessage = ValidationMessage + "\nNie określony typ danych w polu: " + this.Caption + " !";
                result = false;
            }

            return result;
        }

        #endregion Validation

        #region Properties

        [Key(true)]
        public int ID
        {
            set { SetPropertyValue<int>("ID", ref fID, value); }
            get { return fID; }
        }

        [Size(50)]
        public string Type
        {
            get { return fType; }
            set { SetPropertyValue<string>("Type", ref fType, value); }
        }

        [Size(150)]
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string ListDataSource
        {
            get { return fListDataSource; }
            set { SetPropertyValue<string>("ListDataSource", ref fListDataSource, value); }
        }

        public int Context
        {
            get { return fContext; }
            set { SetPropertyValue<int>("Context", ref fContext, value); }
        }

        /// <summary>
        /// The association name must match the one declared on the related class, otherwise XPO
        /// cannot pair the two ends.
        /// </summary>
        [Association(@"ProductionOrderAdditionalFieldsReferencesProductionAdditionalFields")]
        public XPCollection<ProductionOrderAdditionalFields> ProductionOrderAdditionalFieldsCollection
        {
            get { return GetCollection<ProductionOrderAdditionalFields>("ProductionOrderAdditionalFieldsCollection"); }
        }

        [Association(@"ProductionReceiptAdditionalFieldsReferencesProductionAdditionalFields")]
        public XPCollection<ProductionReceiptAdditionalFields> ProductionReceiptAdditionalFieldsCollection
        {
            get { return GetCollection<ProductionReceiptAdditionalFields>("ProductionReceiptAdditionalFieldsCollection"); }
        }

        #endregion
    }
}
