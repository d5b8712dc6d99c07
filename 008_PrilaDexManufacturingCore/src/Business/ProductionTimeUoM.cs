/*
 * Persistent time unit of measure keyed by its own code, a caller-assigned string of at most 20
 * characters, with a description. The code and description carry the display names Kod and Nazwa.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    public class ProductionTimeUoM : XPLiteObject
    {
        private string fUoM;
        private string fDescription;

        public ProductionTimeUoM(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key]
        [Size(20)]
        [DisplayName("Kod")]
        public string UoM
        {
            get { return fUoM; }
            set { SetPropertyValue<string>(nameof(UoM), ref fUoM, value); }
        }

        [DisplayName("Nazwa")]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>(nameof(Description), ref fDescription, value); }
        }
    }
}
