/*
 * Maps table ZO in the HM schema: an id, an 80-character text and an optional indexed khid, plus
 * the HmZP rows whose super points here.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("HM.ZO")]
    public class HmZO : XPLiteObject
    {
        private int fid;
        private string fopis;
        private int? fkhid;

        public HmZO(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int id { get => fid; set => SetPropertyValue<int>(nameof(id), ref fid, value); }

        [Size(80)]
        public string opis { get => fopis; set => SetPropertyValue<string>(nameof(opis), ref fopis, value); }

        /// <summary>
        /// Nullable int, so the indexed column can hold NULL.
        /// </summary>
        [Indexed(Name = @"IDX_ZO_KHID")]
        public int? khid { get => fkhid; set => SetPropertyValue<int?>(nameof(khid), ref fkhid, value); }


        /// <summary>
        /// Filled from HmZP.super, which carries the same association name.
        /// </summary>
        [Association(@"HmZPReferencesHmZO")]
        public XPCollection<HmZP> HmZPs => GetCollection<HmZP>(nameof(HmZPs));
    }
}
