/*
 * XPO mapping of a list condition row: it ties a list and one of its fields to an integer
 * operator, up to two comparison values and display styling (colors, bold, italic).
 * [DeferredDeletion(false)] turns off the soft delete that XPCustomObject would otherwise apply,
 * so deleting a condition removes the row instead of marking it. Conditions are aggregated under
 * their field, so deleting a ProductionSysListField also deletes its conditions.
 */
using System.Collections.Generic;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    [DeferredDeletion(false)]
    public class ProductionSysListCondition : XPCustomObject
    {
        public ProductionSysListCondition(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        private int fID;
        /// <summary>
        /// Key(true) lets the database generate the ID when the object is first saved.
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private ProductionSysList fList;
        /// <summary>
        /// Stored under the ListID column; the association name pairs this reference with the
        /// collection of the same name on the list side.
        /// </summary>
        [Persistent("ListID")]
        [Association("ProductionSysListConditionsReferencesProductionSysList")]
        public ProductionSysList List
        {
            get { return fList; }
            set { SetPropertyValue<ProductionSysList>("List", ref fList, value); }
        }

        private ProductionSysListField fField;
        /// <summary>
        /// Pairs with ProductionSysListField.ProductionSysListConditionsCollection, which is filled
        /// from this reference.
        /// </summary>
        [Association("ProductionSysListConditionsReferencesProductionSysListFields")]
        public ProductionSysListField Field
        {
            get { return fField; }
            set { SetPropertyValue<ProductionSysListField>("Field", ref fField, value); }
        }

        private int fOperator;
        /// <summary>
        /// Operator, Value1 and Value2 are stored as given with no range or format check; the
        /// values are text of up to 200 characters each.
        /// </summary>
        public int Operator
        {
            get { return fOperator; }
            set { SetPropertyValue<int>("Operator", ref fOperator, value); }
        }

        private string fValue1;
        [Size(200)]
        public string Value1
        {
            get { return fValue1; }
            set { SetPropertyValue<string>("Value1", ref fValue1, value); }
        }

        private string fValue2;
        [Size(200)]
        public string Value2
        {
            get { return fValue2; }
            set { SetPropertyValue<string>("Value2", ref fValue2, value); }
        }

        private string fForeColor;
        /// <summary>
        /// Colors are kept as text of at most 50 characters; no color format is enforced by this
        /// class.
        /// </summary>
        [Size(50)]
        public string ForeColor
        {
            get { return fForeColor; }
            set { SetPropertyValue<string>("ForeColor", ref fForeColor, value); }
        }

        private string fBackColor;
        [Size(50)]
        public string BackColor
        {
            get { return fBackColor; }
            set { SetPropertyValue<string>("BackColor", ref fBackColor, value); }
        }

        private bool fFontBold;
        public bool FontBold
        {
            get { return fFontBold; }
            set { SetPropertyValue<bool>("FontBold", ref fFontBold, value); }
        }

        private bool fFontItalic;
        public bool FontItalic
        {
            get { return fFontItalic; }
            set { SetPropertyValue<bool>("FontItalic", ref fFontItalic, value); }
        }
    }
}
