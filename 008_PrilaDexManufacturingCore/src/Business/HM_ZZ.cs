/*
 * Maps table ZZ in the HM schema: a generated key, a short type code and two int ids. Each
 * property carries its own Persistent name, so C# names such as Type and Id1 map onto the
 * lowercase columns id, typ, id1 and id2. Renaming a property leaves its column unchanged.
 */
namespace PrilaDex.Manufacturing.Core.Business
{
    using System;
    using DevExpress.Xpo;
    
    [Persistent("HM.ZZ")]    
    public class HM_ZZ : XPLiteObject
    {
        private int fID;
        private short fType;
        private int fId1;
        private int fId2;

        public HM_ZZ(Session session) : base(session)
        {
        }
        
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Database-generated key stored in column id; it reads 0 on a new object until commit.
        /// </summary>
        [Key(true)]
        [Persistent("id")]
        public int ID
        {
            get
            {
                return fID;
            }
            set
            {
                SetPropertyValue(nameof(ID), ref fID, value);
            }
        }

        [Persistent("typ")]
        public short Type
        {
            get
            {
                return fType;
            }
            set
            {
                SetPropertyValue(nameof(Type), ref fType, value);
            }
        }

        /// <summary>
        /// Plain int ids with no association, so no referenced object is loaded with the row.
        /// </summary>
        [Persistent("id1")]
        public int Id1
        {
            get
            {
                return fId1;
            }
            set
            {
                SetPropertyValue(nameof(Id1), ref fId1, value);
            }
        }

        [Persistent("id2")]
        public int Id2
        {
            get
            {
                return fId2;
            }
            set
            {
                SetPropertyValue(nameof(Id2), ref fId2, value);
            }
        }
    }
}
