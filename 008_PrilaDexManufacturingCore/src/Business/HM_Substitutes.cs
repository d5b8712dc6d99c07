/*
 * Maps table Substitutes in the HM schema. Each row holds a Priority plus two sets of an int id, a
 * double quantity and an 8-character unit, one named Base and one named Substitute. The ids are
 * plain ints with no association, so reading the rows they name needs a separate query. The
 * setters call SetPropertyValue without a type argument and let C# infer it from the field.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("HM.Substitutes")]
    public class HM_Substitutes : XPLiteObject
    {
        private int fId;
        private short fPriority;
        private int fIdTwBase;
        private double fQuantityBase;
        private string fUoMBase;
        private int fIdTwSubstitute;
        private double fQuantitySubstitute;
        private string fUoMSubstitute;

        public HM_Substitutes(Session session) : base(session)
        {
        }
        
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        /// <summary>
        /// Database-generated key; a new object holds 0 until it is committed.
        /// </summary>
        [Key(true)]
        public int Id
        {
            get
            {
                return fId;
            }
            set
            {
                SetPropertyValue(nameof(Id), ref fId, value);
            }
        }

        /// <summary>
        /// A short column, so values are limited to the range -32768 to 32767.
        /// </summary>
        public short Priority
        {
            get
            {
                return fPriority;
            }
            set
            {
                SetPropertyValue(nameof(Priority), ref fPriority, value);
            }
        }

        public int IdTwBase
        {
            get
            {
                return fIdTwBase;
            }
            set
            {
                SetPropertyValue(nameof(IdTwBase), ref fIdTwBase, value);
            }
        }

        public double QuantityBase
        {
            get
            {
                return fQuantityBase;
            }
            set
            {
                SetPropertyValue(nameof(QuantityBase), ref fQuantityBase, value);
            }
        }

        /// <summary>
        /// Column width 8 when XPO creates it, the same as UoMSubstitute.
        /// </summary>
        [Size(8)]
        public string UoMBase
        {
            get
            {
                return fUoMBase;
            }
            set
            {
                SetPropertyValue(nameof(UoMBase), ref fUoMBase, value);
            }
        }

        public int IdTwSubstitute
        {
            get
            {
                return fIdTwSubstitute;
            }
            set
            {
                SetPropertyValue(nameof(IdTwSubstitute), ref fIdTwSubstitute, value);
            }
        }

        public double QuantitySubstitute
        {
            get
            {
                return fQuantitySubstitute;
            }
            set
            {
                SetPropertyValue(nameof(QuantitySubstitute), ref fQuantitySubstitute, value);
            }
        }

        [Size(8)]
        public string UoMSubstitute
        {
            get
            {
                return fUoMSubstitute;
            }
            set
            {
                SetPropertyValue(nameof(UoMSubstitute), ref fUoMSubstitute, value);
            }
        }
    }
}
