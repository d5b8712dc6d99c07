/*
 * Maps rows of the MF.ProductionSubstituteExclusions table, each pairing a receipt BOM line id
 * with a substitute id and an IsExcluded flag.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// An XPLiteObject adds no optimistic-locking column and no deferred deletion, so the table
    /// needs only these four columns.
    /// </summary>
    [Persistent("MF.ProductionSubstituteExclusions")]
    public class ProductionSubstituteExclusions : XPLiteObject
    {
        public ProductionSubstituteExclusions(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        int fId;
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        int fReceiptBomLineId;
        /// <summary>
        /// These are plain integer ids rather than references, so XPO neither loads related objects
        /// nor enforces a relation. Callers match them by value, and nothing here prevents
        /// duplicate pairs.
        /// </summary>
        public int ReceiptBomLineId
        {
            get { return fReceiptBomLineId; }
            set { SetPropertyValue("ReceiptBomLineId", ref fReceiptBomLineId, value); }
        }

        int fSubstituteId;
        public int SubstituteId
        {
            get { return fSubstituteId; }
            set { SetPropertyValue("SubstituteId", ref fSubstituteId, value); }
        }

        bool fIsExcluded;
        public bool IsExcluded
        {
            get { return fIsExcluded; }
            set { SetPropertyValue("IsExcluded", ref fIsExcluded, value); }
        }
    }
}
