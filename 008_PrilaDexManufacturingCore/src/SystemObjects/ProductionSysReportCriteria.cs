/*
 * XPO mapping of one input criterion of a report: the field it targets, a caption, a one-character
 * field type, a query for its values, a required flag, a sequence, the key and display column
 * names for a lookup, and a default value. Each criterion belongs to one ProductionSysReport,
 * which owns it through an aggregated collection, so criteria are deleted together with their
 * report.
 */
using DevExpress.Xpo;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.Models;
using PrilaDex.Manufacturing.Core.Services;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysReportCriteria : XPBaseObject
    {
        public ProductionSysReportCriteria(Session session) : base(session)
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

        private ProductionSysReport fReport;
        /// <summary>
        /// Stored as ReportID; pairs with ProductionSysReport.ProductionSysReportCriterias.
        /// </summary>
        [Persistent("ReportID")]
        [Association("ProductionSysReportCriteriaReferencesProductionSysReport")]
        public ProductionSysReport Report
        {
            get { return fReport; }
            set
            {
                SetPropertyValue<ProductionSysReport>("Report", ref fReport, value);
            }
        }

        private string fField;
        [Size(50)]
        [Persistent("FieldID")]
        public string Field
        {
            get { return fField; }
            set { SetPropertyValue<string>("Field", ref fField, value); }
        }

        private string fCaption;
        [Size(200)]
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        private char fFieldType;
        /// <summary>
        /// A single char; an unset value is the default '\0' character.
        /// </summary>
        public char FieldType
        {
            get { return fFieldType; }
            set { SetPropertyValue<char>("FieldType", ref fFieldType, value); }
        }

        private string fFieldQuery;
        /// <summary>
        /// Unlimited size for FieldQuery and DefaultValue, so both map to unbounded text columns.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string FieldQuery
        {
            get { return fFieldQuery; }
            set { SetPropertyValue<string>("FieldQuery", ref fFieldQuery, value); }
        }

        private bool fRequired;
        /// <summary>
        /// Required is only stored; this class does not enforce it.
        /// </summary>
        public bool Required
        {
            get { return fRequired; }
            set { SetPropertyValue<bool>("Required", ref fRequired, value); }
        }

        private int fSequence;
        public int Sequence
        {
            get { return fSequence; }
            set { SetPropertyValue<int>("Sequence", ref fSequence, value); }
        }

        private string fLookupDisplayNameColumn;
        /// <summary>
        /// Lookup column names are capped at 50 characters each.
        /// </summary>
        [Size(50)]
        public string LookupDisplayNameColumn
        {
            get { return fLookupDisplayNameColumn; }
            set { SetPropertyValue<string>("LookupDisplayNameColumn", ref fLookupDisplayNameColumn, value); }
        }

        private string fLookupKeyNameColumn;
        [Size(50)]
        public string LookupKeyNameColumn
        {
            get { return fLookupKeyNameColumn; }
            set { SetPropertyValue<string>("LookupKeyNameColumn", ref fLookupKeyNameColumn, value); }
        }

        private string fDefaultValue;
        [Size(SizeAttribute.Unlimited)]
        public string DefaultValue
        {
            get { return fDefaultValue; }
            set { SetPropertyValue<string>("DefaultValue", ref fDefaultValue, value); }
        }
    }
}
