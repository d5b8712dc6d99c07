/*
 * XPO mapping of a printout definition keyed by a report ID string, holding a datasource name and
 * the parts of its SQL (query, where, order by, group by) plus a flag for the where part. The form
 * bindings of a printout are reached through ProductionSysPrintoutsUIs, whose other end is the
 * ReportID member inside the composite key of ProductionSysPrintoutsUI.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysPrintouts : XPLiteObject
    {
        public ProductionSysPrintouts(Session session) : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private string fReportID;
        /// <summary>
        /// Key without auto-generation: ReportID must be set before the first save and must be
        /// unique.
        /// </summary>
        [Key]
        public string ReportID
        {
            get { return fReportID; }
            set { SetPropertyValue<string>("ReportID", ref fReportID, value); }
        }

        private string fDatasourceName;
        public string DatasourceName
        {
            get { return fDatasourceName; }
            set { SetPropertyValue<string>("DatasourceName", ref fDatasourceName, value); }
        }

        private string fSQLQuery;
        /// <summary>
        /// All four SQL parts use unlimited size and map to unbounded text columns.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string SQLQuery
        {
            get { return fSQLQuery; }
            set { SetPropertyValue<string>("SQLQuery", ref fSQLQuery, value); }
        }

        private string fSQLWhere;
        [Size(SizeAttribute.Unlimited)]
        public string SQLWhere
        {
            get { return fSQLWhere; }
            set { SetPropertyValue<string>("SQLWhere", ref fSQLWhere, value); }
        }

        private string fSQLOrderBy;
        [Size(SizeAttribute.Unlimited)]
        public string SQLOrderBy
        {
            get { return fSQLOrderBy; }
            set { SetPropertyValue<string>("SQLOrderBy", ref fSQLOrderBy, value); }
        }

        private string fSQLGroupBy;
        [Size(SizeAttribute.Unlimited)]
        public string SQLGroupBy
        {
            get { return fSQLGroupBy; }
            set { SetPropertyValue<string>("SQLGroupBy", ref fSQLGroupBy, value); }
        }

        private bool fUseSQLWhere;
        /// <summary>
        /// Only a stored flag; this class does not itself combine SQLWhere with SQLQuery.
        /// </summary>
        public bool UseSQLWhere
        {
            get { return fUseSQLWhere; }
            set { SetPropertyValue<bool>("UseSQLWhere", ref fUseSQLWhere, value); }
        }

        /// <summary>
        /// Not aggregated, so deleting a printout does not delete its UI rows through this
        /// association.
        /// </summary>
        [Association("ProductionSysPrintoutsUIReferencesProductionSysPrintouts")]
        public XPCollection<ProductionSysPrintoutsUI> ProductionSysPrintoutsUIs => GetCollection<ProductionSysPrintoutsUI>("ProductionSysPrintoutsUIs");
    }
}
