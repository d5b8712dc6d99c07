/*
 * XPO mapping of one column definition of a list: the field it shows, caption, width, alignment,
 * order, format string, type, an optional formula, colors, and flags for bold, visibility and
 * grouping. Each field belongs to a list through the ListID column and owns its conditions as an
 * aggregated collection, so deleting a field deletes its conditions with it. As an XPLiteObject it
 * has no soft delete or optimistic-locking column, so a delete removes the row directly.
 */
using System.Collections.Generic;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysListField : XPLiteObject
    {
        public ProductionSysListField(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        private int fID;
        /// <summary>
        /// Key(true): the database supplies the ID when the object is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionSysList fList;
        /// <summary>
        /// Stored as ListID; the association name pairs this reference with the collection of the
        /// same name on the list.
        /// </summary>
        [Persistent("ListID")]
        [Association("ProductionSysListFieldsReferencesProductionSysList")]
        public ProductionSysList List
        {
            get { return fList; }
            set { SetPropertyValue<ProductionSysList>("List", ref fList, value); }
        }

        private string fFieldName;
        /// <summary>
        /// FieldName, Caption, FieldType and BackColor carry no Size attribute, so they get XPO's
        /// default string column length rather than the 50 set on ForeColor and FormatString.
        /// </summary>
        public string FieldName
        {
            get { return fFieldName; }
            set { SetPropertyValue<string>("FieldName", ref fFieldName, value); }
        }

        private string fCaption;
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        private int fWidth;
        public int Width
        {
            get { return fWidth; }
            set { SetPropertyValue<int>("Width", ref fWidth, value); }
        }

        private char fAlignment;
        /// <summary>
        /// A single char; an unset value is the default '\0' character.
        /// </summary>
        public char Alignment
        {
            get { return fAlignment; }
            set { SetPropertyValue<char>("Alignment", ref fAlignment, value); }
        }

        private int fSequence;
        /// <summary>
        /// Sequence has no uniqueness constraint, so two fields of the same list may share a value.
        /// </summary>
        public int Sequence
        {
            get { return fSequence; }
            set { SetPropertyValue<int>("Sequence", ref fSequence, value); }
        }

        private string fFormatString;
        [Size(50)]
        public string FormatString
        {
            get { return fFormatString; }
            set { SetPropertyValue<string>("FormatString", ref fFormatString, value); }
        }

        private string fFieldType;
        public string FieldType
        {
            get { return fFieldType; }
            set { SetPropertyValue<string>("FieldType", ref fFieldType, value); }
        }

        private string fFormula;
        /// <summary>
        /// Unlimited size maps Formula to an unbounded text column, unlike the other strings of
        /// this class.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Formula
        {
            get { return fFormula; }
            set { SetPropertyValue<string>("Formula", ref fFormula, value); }
        }

        private string fBackColor;
        public string BackColor
        {
            get { return fBackColor; }
            set { SetPropertyValue<string>("BackColor", ref fBackColor, value); }
        }

        private string fForeColor;
        [Size(50)]
        public string ForeColor
        {
            get { return fForeColor; }
            set { SetPropertyValue<string>("ForeColor", ref fForeColor, value); }
        }

        private bool fFontBold;
        public bool FontBold
        {
            get { return fFontBold; }
            set { SetPropertyValue<bool>("FontBold", ref fFontBold, value); }
        }

        private bool fFieldVisible;
        public bool FieldVisible
        {
            get { return fFieldVisible; }
            set { SetPropertyValue<bool>("FieldVisible", ref fFieldVisible, value); }
        }

        private bool fGroupList;
        public bool GroupList
        {
            get { return fGroupList; }
            set { SetPropertyValue<bool>("GroupList", ref fGroupList, value); }
        }

        /// <summary>
        /// Aggregated: these conditions are owned by this field and deleted with it; GetCollection
        /// loads them on first access.
        /// </summary>
        [Association("ProductionSysListConditionsReferencesProductionSysListFields"), Aggregated]
        public XPCollection<ProductionSysListCondition> ProductionSysListConditionsCollection
        {
            get { return GetCollection<ProductionSysListCondition>("ProductionSysListConditionsCollection"); }
        }
    }
}
