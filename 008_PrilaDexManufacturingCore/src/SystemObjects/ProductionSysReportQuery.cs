/*
 * XPO mapping of one named SQL query of a report, with a table name, the query text and an
 * external flag. Queries are owned by their report through an aggregated collection, so they are
 * deleted with it.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysReportQuery : XPBaseObject
    {
        public ProductionSysReportQuery(Session session) : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private int fID;
        /// <summary>
        /// Key(true): the ID comes from the database on first save.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionSysReport fReport;
        /// <summary>
        /// Stored as ReportID; pairs with ProductionSysReport.ProductionSysReportQueries.
        /// </summary>
        [Persistent("ReportID")]
        [Association("ProductionSysReportQueryReferencesProductionSysReport")]
        public ProductionSysReport Report
        {
            get { return fReport; }
            set { SetPropertyValue<ProductionSysReport>("Report", ref fReport, value); }
        }

        private string fTableName;
        /// <summary>
        /// TableName is capped at 50 characters, while SQLQuery is unbounded.
        /// </summary>
        [Size(50)]
        public string TableName
        {
            get { return fTableName; }
            set { SetPropertyValue<string>("TableName", ref fTableName, value); }
        }

        private string fSQLQuery;
        [Size(SizeAttribute.Unlimited)]
        public string SQLQuery
        {
            get { return fSQLQuery; }
            set { SetPropertyValue<string>("SQLQuery", ref fSQLQuery, value); }
        }

        private bool fIsExternal;
        public bool IsExternal
        {
            get { return fIsExternal; }
            set { SetPropertyValue<bool>("IsExternal", ref fIsExternal, value); }
        }
    }
}
