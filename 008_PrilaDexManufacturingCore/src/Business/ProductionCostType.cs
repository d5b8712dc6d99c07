using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// A cost type record. Predefined is stored as a flag and this class does not act on it.
    /// </summary>
    public class ProductionCostType : XPLiteObject
    {
        private int fID;
        private string fDescription;
        private bool fPredefined;

        public ProductionCostType(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>(nameof(ID), ref fID, value); }
        }

        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>(nameof(Description), ref fDescription, value); }
        }

        public bool Predefined
        {
            get { return fPredefined; }
            set { SetPropertyValue<bool>(nameof(Predefined), ref fPredefined, value); }
        }
    }
}
