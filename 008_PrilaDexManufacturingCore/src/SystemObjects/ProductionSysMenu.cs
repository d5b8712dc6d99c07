/*
 * XPO mapping of a menu entry: code and name, a link to a parent entry, flags for root,
 * admin-only, group, separator and visibility, a tooltip, an icon key and a sort sequence. Entries
 * form a tree through ParentMenuID, and each entry exposes the reports that point at it through an
 * association collection. As an XPLiteObject the class has no soft delete or optimistic-locking
 * column.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysMenu : XPLiteObject
    {
        public ProductionSysMenu(Session session) : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private int fID;
        /// <summary>
        /// Plain Key without auto-generation: code that creates a menu must set ID itself, and
        /// reusing an existing ID fails when saving.
        /// </summary>
        [Key]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private string fCode;
        [Size(50)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }

        private string fName;
        [Size(50)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }


        private ProductionSysMenu fParentMenuID;
        /// <summary>
        /// Reference to another menu row, stored as that row's ID; it has no Association attribute,
        /// so no collection of children is kept on the parent and finding children takes a query on
        /// this column.
        /// </summary>
        [Size(50)]
        public ProductionSysMenu ParentMenuID
        {
            get { return fParentMenuID; }
            set { SetPropertyValue<ProductionSysMenu>("ParentMenuID", ref fParentMenuID, value); }
        }

        private bool fRoot;
        /// <summary>
        /// Root is stored on its own and is not derived from whether ParentMenuID is set.
        /// </summary>
        public bool Root
        {
            get { return fRoot; }
            set { SetPropertyValue<bool>("Root", ref fRoot, value); }
        }

        private bool fAdminOnly;
        public bool AdminOnly
        {
            get { return fAdminOnly; }
            set { SetPropertyValue<bool>("AdminOnly", ref fAdminOnly, value); }
        }

        private string fMenuTooltip;
        public string MenuTooltip
        {
            get { return fMenuTooltip; }
            set { SetPropertyValue<string>("MenuTooltip", ref fMenuTooltip, value); }
        }

        private bool fIsGroup;
        public bool IsGroup
        {
            get { return fIsGroup; }
            set { SetPropertyValue<bool>("IsGroup", ref fIsGroup, value); }
        }

        private bool fSeparate;
        public bool Separate
        {
            get { return fSeparate; }
            set { SetPropertyValue<bool>("Separate", ref fSeparate, value); }
        }

        private bool fIsVisible;
        public bool IsVisible
        {
            get { return fIsVisible; }
            set { SetPropertyValue<bool>("IsVisible", ref fIsVisible, value); }
        }

        private int fSequence;
        /// <summary>
        /// Sequence has no uniqueness constraint, so sibling entries can share a value.
        /// </summary>
        public int Sequence
        {
            get { return fSequence; }
            set { SetPropertyValue<int>("Sequence", ref fSequence, value); }
        }

        private string fIconKey;
        public string IconKey
        {
            get { return fIconKey; }
            set { SetPropertyValue<string>("IconKey", ref fIconKey, value); }
        }

        /// <summary>
        /// Not aggregated: deleting a menu does not delete its reports through this association;
        /// the other end is ProductionSysReport.Menu.
        /// </summary>
        [Association("ProductionSysReportReferencesProductionSysMenu")]
        public XPCollection<ProductionSysReport> ProductionSysReports => GetCollection<ProductionSysReport>("ProductionSysReports");
    }
}
