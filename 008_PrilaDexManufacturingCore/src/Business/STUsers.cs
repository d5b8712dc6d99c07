/*
 * Maps the SSCommon.STUsers table of login accounts. Through an association, it exposes the
 * ProductionWorker objects that point at each user.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    [OptimisticLocking(false)]
    [Persistent("SSCommon.STUsers")]
    public class STUsers : XPCustomObject
    {
        public STUsers(Session session) : base(session) { }
        public override void AfterConstruction() { base.AfterConstruction(); }

        int fID;
        /// <summary>
        /// The property is named ID, but Persistent maps it to the Id column.
        /// </summary>
        [Key(true),
            Persistent("Id")]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue("ID", ref fID, value); }
        }

        string fLoginName;
        /// <summary>
        /// A unique index keeps login names distinct at the database. DisplayName sets the caption
        /// shown for the property in bound UI.
        /// </summary>
        [Size(128),
            Indexed(Name = "UC_Users_Login", Unique = true),
            DisplayName("Login")]
        public string LoginName
        {
            get { return fLoginName; }
            set { SetPropertyValue("LoginName", ref fLoginName, value); }
        }

        string fDescription;
        [Size(255),
            DisplayName("Pełna nazwa")]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue("Description", ref fDescription, value); }
        }

        string fDisabled;
        /// <summary>
        /// Disabled and Hidden are stored as strings, not bools, so any test of them compares text.
        /// </summary>
        public string Disabled
        {
            get { return fDisabled; }
            set { SetPropertyValue("Disabled", ref fDisabled, value); }
        }

        string fHidden;
        public string Hidden
        {
            get { return fHidden; }
            set { SetPropertyValue("Hidden", ref fHidden, value); }
        }

        /// <summary>
        /// A read-only collection that GetCollection loads lazily from the ProductionWorker objects
        /// whose reference declares the same association name. Adding or removing items changes
        /// those references.
        /// </summary>
        [Association("ProductionWorkerReferencesSTUsers")]
        public XPCollection<ProductionWorker> ProductionWorkers
        {
            get { return GetCollection<ProductionWorker>("ProductionWorkers"); }
        }
    }
}
