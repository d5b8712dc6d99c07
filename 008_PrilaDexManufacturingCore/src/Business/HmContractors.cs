/*
 * Maps the STContractors table in the SSCommon schema rather than in HM or MF. It exposes the two
 * collections that ProductionCooperantSettings and ProductionCooperantInventory fill through their
 * Cooperant references. The setters pass property names as string literals, so renaming a property
 * means updating its literal too, or change notifications go out under the old name.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.Business
{
    [Persistent("SSCommon.STContractors")]
    public class HmContractors : XPLiteObject
    {
        private int fId;
        private string fShortcut;
        private string fName;
        private string fNip;

        public HmContractors(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        [Key(true)]
        public int Id { get => fId; set => SetPropertyValue<int>("Id", ref fId, value); }


        /// <summary>
        /// Index IDX_ShortCut over a 50-character column.
        /// </summary>
        [Indexed(Name = @"IDX_ShortCut")]
        [Size(50)]
        public string Shortcut { get => fShortcut; set => SetPropertyValue<string>("Shortcut", ref fShortcut, value); }

        /// <summary>
        /// No Size attribute, so XPO uses its default string length when it creates this column.
        /// </summary>
        public string Name { get => fName; set => SetPropertyValue<string>("Name", ref fName, value); }

        /// <summary>
        /// The column is named NIP while the property is Nip.
        /// </summary>
        [Persistent("NIP")]
        public string Nip { get => fNip; set => SetPropertyValue<string>("Nip", ref fNip, value); }

        #region CooperantSettings 
        [Association(@"ProductionCooperantSettingsReferencesHmContractors")]
        public XPCollection<ProductionCooperantSettings> ProductionCooperantSettingsCollection => GetCollection<ProductionCooperantSettings>(nameof(ProductionCooperantSettingsCollection));
        #endregion CooperantSettings 

        #region CooperantInventories 
        [Association(@"ProductionCooperantInventoryReferencesHmContractors")]
        public XPCollection<ProductionCooperantInventory> ProductionCooperantInventories => GetCollection<ProductionCooperantInventory>(nameof(ProductionCooperantInventories));
        #endregion CooperantInventories 
    }
}
