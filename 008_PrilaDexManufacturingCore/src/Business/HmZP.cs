/*
 * Maps table ZP in the HM schema: a generated id and a super reference to HmZO.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("HM.ZP")]
    public class HmZP : XPLiteObject
    {
        private int fid;
        private HmZO fsuper;

        public HmZP(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int id { get => fid; set => SetPropertyValue<int>(nameof(id), ref fid, value); }

        /// <summary>
        /// The shared association name makes this the many side of HmZO.HmZPs; the index declared
        /// here covers only this reference column.
        /// </summary>
        [Indexed(Name = @"IDX_ZP_SUPERKORYG_LP_KOMPENSATA_SUPER_i_FLAG")]
        [Association(@"HmZPReferencesHmZO")]
        public HmZO super { get => fsuper; set => SetPropertyValue<HmZO>(nameof(super), ref fsuper, value); }
    }
}
