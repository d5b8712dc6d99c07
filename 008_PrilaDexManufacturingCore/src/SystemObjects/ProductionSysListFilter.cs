/*
 * XPO mapping of one filter input of a list: caption and widths, field type, order, default value,
 * visibility, a query condition and a datasource text. GetDefaultValue resolves the stored
 * default: text starting with SQL: is passed, without that prefix, to Lists.GetFilterDefaultValue
 * along with the session this object was created in, and anything else is returned unchanged. The
 * class also holds a dynamic FilterControl slot and string constants for filter and control kinds.
 * [DeferredDeletion(false)] turns off XPCustomObject's soft delete, so deleting a filter removes
 * the row.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.Services;


namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    [DeferredDeletion(false)]
    public class ProductionSysListFilter : XPCustomObject
    {
        /// <summary>
        /// String constants for filter kinds; FieldType is a free string of up to 50 characters and
        /// is not checked against them.
        /// </summary>
        public const string FilterTypeText = "TEXTBOX";
        public const string FilterTypeNumeric = "NUMERIC";
        public const string FilterTypeLookup = "LOOKUP";
        public const string FilterTypeCheckbox = "CHECKBOX";
        public const string ControlTypeDate = "DATE";
        /// <summary>
        /// Dynamic slot with no compile-time type checks; members used on whatever is assigned are
        /// resolved at run time.
        /// </summary>
        public dynamic FilterControl;

        /// <summary>
        /// Kept from the constructor so GetDefaultValue can pass it to the query lookup.
        /// </summary>
        private DevExpress.Xpo.Session locSession = null;

        public ProductionSysListFilter(Session session) : base(session)
        {
            locSession = session;
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }


        /// <summary>
        /// Example: DefaultValue "sql:SELECT 1" is longer than 4, its first four characters
        /// upper-case to "SQL:", so "SELECT 1" goes to the lookup; "SQL:" alone has length 4 and is
        /// returned as literal text.
        /// </summary>
        public object GetDefaultValue
        {
            get
            {
                try
                {
                    // A null DefaultValue throws here and ends in the catch, so the getter returns
                    // an empty string, not null.
                    if (DefaultValue.Length > 4)
                    {
                        if (DefaultValue.Substring(0, 4).ToUpper() == "SQL:")
                        {
                            string locSql = DefaultValue.Substring(4);
                            return Lists.GetFilterDefaultValue(locSession, locSql);
                        }
                    }
                    return DefaultValue;
                }
                catch
                {
                    return "";
                }
            }
        }
        private int fID;
        /// <summary>
        /// Key(true): the ID is generated by the database on first save.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionSysList fList;
        [Persistent("ListID")]
        [Association("ProductionSysListFiltersReferencesProductionSysList")]
        public ProductionSysList List
        {
            get { return fList; }
            set { SetPropertyValue<ProductionSysList>("List", ref fList, value); }
        }

        private string fCaption;
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        private int fCaptionWidth;
        public int CaptionWidth
        {
            get { return fCaptionWidth; }
            set { SetPropertyValue<int>("CaptionWidth", ref fCaptionWidth, value); }
        }

        private string fFieldType;
        [Size(50)]
        public string FieldType
        {
            get { return fFieldType; }
            set { SetPropertyValue<string>("FieldType", ref fFieldType, value); }
        }

        private int fFieldWidth;
        public int FieldWidth
        {
            get { return fFieldWidth; }
            set { SetPropertyValue<int>("FieldWidth", ref fFieldWidth, value); }
        }

        private int fSequence;
        public int Sequence
        {
            get { return fSequence; }
            set { SetPropertyValue<int>("Sequence", ref fSequence, value); }
        }

        private string fDefaultValue;
        /// <summary>
        /// Unlimited size maps this to an unbounded text column, so a long SQL: default is stored
        /// whole.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string DefaultValue
        {
            get { return fDefaultValue; }
            set { SetPropertyValue<string>("DefaultValue", ref fDefaultValue, value); }
        }

        private bool fVisible;
        public bool Visible
        {
            get { return fVisible; }
            set { SetPropertyValue<bool>("Visible", ref fVisible, value); }
        }

        private string fQueryCondition;
        [Size(SizeAttribute.Unlimited)]
        public string QueryCondition
        {
            get { return fQueryCondition; }
            set { SetPropertyValue<string>("QueryCondition", ref fQueryCondition, value); }
        }

        private string fFieldDatasource;
        [Size(SizeAttribute.Unlimited)]
        public string FieldDatasource
        {
            get { return fFieldDatasource; }
            set { SetPropertyValue<string>("FieldDatasource", ref fFieldDatasource, value); }
        }
    }
}
