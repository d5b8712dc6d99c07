/*
 * XPO mapping that binds a printout to a form under a caption, keyed by the pair of form name and
 * printout.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysPrintoutsUI : XPLiteObject
    {
        public ProductionSysPrintoutsUI(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private string fCaption;
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        /// <summary>
        /// Composite key: at most one row per form name and printout pair; the ReportID member is
        /// also the reference end of the association with
        /// ProductionSysPrintouts.ProductionSysPrintoutsUIs.
        /// </summary>
        [Key]
        [Persistent]
        public SysPrintoutsUIKeyStruct SysPrintoutsUIKey;

        public struct SysPrintoutsUIKeyStruct
        {
            [Persistent("FormName")]
            public string FormName;
            [Persistent("ReportID")]
            [Association("ProductionSysPrintoutsUIReferencesProductionSysPrintouts")]
            public ProductionSysPrintouts ReportID;
        }
    }
}
