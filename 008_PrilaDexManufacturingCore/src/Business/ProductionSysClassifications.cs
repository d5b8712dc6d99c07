/*
 * Maps the MF.ProductionSysClassifications table. Each row is one classification entry with its
 * own generated Id, a separate classification id, a classification text, a display caption and an
 * Active flag.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// The Persistent attribute fixes the schema-qualified table name instead of deriving it from
    /// the class name.
    /// </summary>
    [Persistent("MF.ProductionSysClassifications")]
    public class ProductionSysClassifications : XPBaseObject
    {
        public ProductionSysClassifications(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        int fId;
        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        int fClassificationsId;
        /// <summary>
        /// Kept apart from the generated Id key. It is an ordinary column, so nothing here makes it
        /// unique.
        /// </summary>
        public int ClassificationsId
        {
            get { return fClassificationsId; }
            set { SetPropertyValue("ClassificationsId", ref fClassificationsId, value); }
        }

        string fClassifications;
        /// <summary>
        /// Both text columns, Classifications and Caption, are limited to 200 characters.
        /// </summary>
        [Size(200)]
        public string Classifications
        {
            get { return fClassifications; }
            set { SetPropertyValue("Classifications", ref fClassifications, value); }
        }

        string fCaption;
        [Size(200)]
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue("Caption", ref fCaption, value); }
        }

        bool fActive;
        public bool Active
        {
            get { return fActive; }
            set { SetPropertyValue("Active", ref fActive, value); }
        }
    }
}
