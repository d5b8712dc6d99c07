using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.DAL;
using PrilaDex.Defs;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.SystemObjects;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Klasa narzędzi referencjonowanych w operacjach
    /// </summary>
    [DeferredDeletion(false)]
    public class ProductionTool : XPCustomObject
    {
        public ProductionTool(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaving()
        {
            // Deletion bypasses both required-field checks.
            if (!IsDeleted)
            {
                // Code is checked before Name, so an object with both empty reports only the
                // missing code.
                if (string.IsNullOrEmpty(Code))
                {
                    throw new RequiredPropertyValueMissing("Narzędzia", "Kod");
                }
                if (string.IsNullOrEmpty(Name))
                {
                    throw new RequiredPropertyValueMissing("Narzędzia", "Nazwa");
                }
            }
        }

        #region DataBase

        /// <summary>
        /// Klucz główny - ID w bazie
        /// </summary>
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fID;

        /// <summary>
        /// Kod narzędzia
        /// </summary>
        [Indexed(Name = "iCode_ProductionTool", Unique = true)]
        [Size(50)]
        [DisplayName("Kod")]
        public string Code
        {
            // The unique index makes the database reject a second tool with the same code.
            get { return fCode; }
            set { SetPropertyValue<string>("Code", ref fCode, value); }
        }
        string fCode;

        /// <summary>
        /// Nazwa narzędzia
        /// </summary>
        [DisplayName("Nazwa")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }
        string fName;

        #endregion
    }
}
