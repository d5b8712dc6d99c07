/*
 * Stores free-text notes in table MF.ProductionNotes, each with a generated Id and a note of
 * unlimited length. Group is a display label kept in memory and never written to the database.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("MF.ProductionNotes")]
    public class ProductionNotes : XPLiteObject
    {
        int fId;
        string fNote;
        string fGroup;

        public ProductionNotes(Session session) : base(session) { }

        public override void AfterConstruction() { base.AfterConstruction(); }

        [Key(true)]
        public int Id
        {
            get { return fId; }
            set { SetPropertyValue("Id", ref fId, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return fNote; }
            set { SetPropertyValue("Note", ref fNote, value); }
        }

        /// <summary>
        /// Because the property is NonPersistent, the column default creates no column, and the
        /// field stays null until code sets it.
        /// </summary>
        [NonPersistent, DisplayName("Grupa"), ColumnDefaultValue("Karta pracy")]
        public string Group
        {
            get { return fGroup; }
            set { SetPropertyValue("Group", ref fGroup, value); }
        }
    }
}
