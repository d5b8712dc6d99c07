/*
 * XPO mapping of one application setting keyed by a string ID, holding its value as text with data
 * for showing it: group, caption, length, type name, control datasource, visibility and display
 * order. Every value is stored as a string whatever Type says, so readers convert it themselves.
 * OnSaved only calls the base method.
 */
using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysSettings : XPBaseObject
    {
        public ProductionSysSettings(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        protected override void OnSaved()
        {
            base.OnSaved();
        }

        private string fSettingID;
        /// <summary>
        /// Key without auto-generation: SettingID must be set before saving, and a second row with
        /// the same ID fails when saved.
        /// </summary>
        [Key]
        public string SettingID
        {
            get { return fSettingID; }
            set { SetPropertyValue<string>("SettingID", ref fSettingID, value); }
        }

        private string fSettingValue;
        /// <summary>
        /// Unlimited size, so any value text fits in an unbounded column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string SettingValue
        {
            get { return fSettingValue; }
            set { SetPropertyValue<string>("SettingValue", ref fSettingValue, value); }
        }

        private string fGroupID;
        [Size(50)]
        public string GroupID
        {
            get { return fGroupID; }
            set { SetPropertyValue<string>("GroupID", ref fGroupID, value); }
        }

        private string fCaption;
        /// <summary>
        /// Caption has no Size attribute and so takes XPO's default string length.
        /// </summary>
        public string Caption
        {
            get { return fCaption; }
            set { SetPropertyValue<string>("Caption", ref fCaption, value); }
        }

        private int fLength;
        /// <summary>
        /// Length is stored as given; this class does not check SettingValue against it.
        /// </summary>
        public int Length
        {
            get { return fLength; }
            set { SetPropertyValue<int>("Length", ref fLength, value); }
        }

        private string fType;
        [Size(50)]
        public string Type
        {
            get { return fType; }
            set { SetPropertyValue<string>("Type", ref fType, value); }
        }

        private string fControlDatasource;
        [Size(SizeAttribute.Unlimited)]
        public string ControlDatasource
        {
            get { return fControlDatasource; }
            set { SetPropertyValue<string>("ControlDatasource", ref fControlDatasource, value); }
        }

        private bool fVisible;
        public bool Visible
        {
            get { return fVisible; }
            set { SetPropertyValue<bool>("Visible", ref fVisible, value); }
        }

        private int fDisplaySequence;
        /// <summary>
        /// DisplaySequence has no uniqueness constraint, so settings can share a value.
        /// </summary>
        public int DisplaySequence
        {
            get { return fDisplaySequence; }
            set { SetPropertyValue<int>("DisplaySequence", ref fDisplaySequence, value); }
        }
    }
}
