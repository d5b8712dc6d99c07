/*
 * Maps stock document types onto the vExtStockDocTypes table or view, exposing an active flag, a
 * kind code, a code of up to 40 characters, a name and an optional correction ID. Deletions are
 * physical, and the class has no logic beyond storing the values.
 */
using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [DeferredDeletion(false)]
    [Persistent(@"vExtStockDocTypes")]
    public class ProductionStockDocType : XPLiteObject
    {
        private int fID;
        private bool fActive;
        private Int16 fKind;
        private string fCode;
        private string fName;
        private Nullable<int> fCorrectionID;

        public ProductionStockDocType(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Plain Key: XPO does not generate this value, so a new record needs its ID set before it
        /// is saved.
        /// </summary>
        [Key]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>(nameof(ID), ref fID, value); }
        }

        public bool Active
        {
            get { return fActive; }
            set { SetPropertyValue<bool>(nameof(Active), ref fActive, value); }
        }

        public Int16 Kind
        {
            get { return fKind; }
            set { SetPropertyValue<Int16>(nameof(Kind), ref fKind, value); }
        }

        [Size(40)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue<string>(nameof(Code), ref fCode, value); }
        }

        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>(nameof(Name), ref fName, value); }
        }

        public Nullable<int> CorrectionID
        {
            get { return fCorrectionID; }
            set { SetPropertyValue<Nullable<int>>(nameof(CorrectionID), ref fCorrectionID, value); }
        }
    }
}
