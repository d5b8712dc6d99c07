/*
 * XPO mapping of a report entry placed under a menu, with name, caption, sequence, visibility and
 * separate admin and user descriptions. Each report owns its queries and criteria through
 * aggregated collections, so deleting a report deletes them too. The menu link is a plain
 * association whose other end is ProductionSysMenu.ProductionSysReports.
 */
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysReport : XPBaseObject
    {
        public ProductionSysReport(Session session) : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private int fID;
        /// <summary>
        /// Key(true): the database generates the ID on first save.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionSysMenu fMenu;
        /// <summary>
        /// Stored as MenuID; paired with ProductionSysMenu.ProductionSysReports, which is filled
        /// from this reference.
        /// </summary>
        [Persistent("MenuID")]
        [Association("ProductionSysReportReferencesProductionSysMenu")]
        public ProductionSysMenu Menu
        {
            get { return fMenu; }
            set { SetPropertyValue<ProductionSysMenu>("Menu", ref fMenu, value); }
        }

        private string fReportName;
        /// <summary>
        /// ReportName is capped at 50 characters, while Caption allows 200.
        /// </summary>
        [Size(50)]
        public string ReportName
        {
            get { return fReportName; }
            set { SetPropertyValue<string>("ReportName", ref fReportName, value); }
        }

        private int fSequence;
        public int Sequence
        {
            get { return fSequence; }
            set { SetPropertyValue<int>("Sequence", ref fSequence, value); }
        }

        private string fCaption;
        [Size(200)]
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        private bool fVisible;
        public bool Visible
        {
            get { return fVisible; }
            set { SetPropertyValue<bool>("Visible", ref fVisible, value); }
        }

        private string fDescriptionAdmin;
        /// <summary>
        /// Both descriptions use unlimited size and map to unbounded text columns.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string DescriptionAdmin
        {
            get { return fDescriptionAdmin; }
            set { SetPropertyValue<string>("DescriptionAdmin", ref fDescriptionAdmin, value); }
        }

        private string fDescriptionUser;
        [Size(SizeAttribute.Unlimited)]
        public string DescriptionUser
        {
            get { return fDescriptionUser; }
            set { SetPropertyValue<string>("DescriptionUser", ref fDescriptionUser, value); }
        }

        /// <summary>
        /// Aggregated ownership; the matching reference is ProductionSysReportQuery.Report.
        /// </summary>
        [Association("ProductionSysReportQueryReferencesProductionSysReport"), Aggregated]
        public XPCollection<ProductionSysReportQuery> ProductionSysReportQueries => GetCollection<ProductionSysReportQuery>("ProductionSysReportQueries");

        /// <summary>
        /// Aggregated ownership; the matching reference is ProductionSysReportCriteria.Report.
        /// </summary>
        [Association("ProductionSysReportCriteriaReferencesProductionSysReport"), Aggregated]
        public XPCollection<ProductionSysReportCriteria> ProductionSysReportCriterias { get { return GetCollection<ProductionSysReportCriteria>("ProductionSysReportCriterias"); } }
    }
}
