/*
 * Maps units of measure onto the persistent name vExtUoM as a lightweight XPO object without
 * optimistic locking. Each row is keyed by its string code, stored in the UoMID column, and has a
 * name stored in UoMName.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using Symfonia.Common.Subjects.DAL;

namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>
    /// Klasa jednostek miar
    /// </summary>
    [DeferredDeletion(false)]
    [OptimisticLocking(false)]
    [Persistent("vExtUoM")]
    public class ProductionUoM : XPLiteObject
    {
        public ProductionUoM(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Kod jednostki miary
        /// </summary>
        [Key]
        [Persistent("UoMID")]
        [DisplayName("Kod")]
        [Size(20)]
        public string UoMCode
        {
            // The code is the key itself, so a unit is found by its code of up to 20 characters
            // rather than by a numeric ID.
            get { return fUoMCode; }
            set { SetPropertyValue<string>("UoMCode", ref fUoMCode, value); }
        }
        string fUoMCode;

        /// <summary>
        /// Nazwa jednostki miary
        /// </summary>
        [Persistent("UoMName")]
        [DisplayName("Nazwa")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue<string>("Name", ref fName, value); }
        }
        string fName;
    }
}
