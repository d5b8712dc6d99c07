/*
 * XPO mapping of one system right: a right ID, description, object and field names, and an integer
 * right type. The row key is a database-generated ID, while RightID is a separate indexed text
 * column, so several rows can carry the same RightID.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysSystemRights : XPBaseObject
    {
        public ProductionSysSystemRights(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private int fID;
        [Key(true)]
        public int ID
        {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }

        private string fRightID;
        /// <summary>
        /// The named index speeds lookups by RightID; it is not declared unique, so duplicates are
        /// allowed.
        /// </summary>
        [Indexed(Name = "iRightID_ProductionSysSystemRights")]
        public string RightID
        {
            get { return fRightID; }
            set { SetPropertyValue<string>("RightID", ref fRightID, value); }
        }

        private string fDescription;
        /// <summary>
        /// Description and RightID have no Size attribute and take XPO's default string length;
        /// ObjectName and FieldName allow 200.
        /// </summary>
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue<string>("Description", ref fDescription, value); }
        }

        private string fObjectName;
        [Size(200)]
        public string ObjectName
        {
            get { return fObjectName; }
            set { SetPropertyValue<string>("ObjectName", ref fObjectName, value); }
        }

        private string fFieldName;
        [Size(200)]
        public string FieldName
        {
            get { return fFieldName; }
            set { SetPropertyValue<string>("FieldName", ref fFieldName, value); }
        }

        private int fRightType;
        /// <summary>
        /// RightType is a bare integer with no range check in this class.
        /// </summary>
        public int RightType
        {
            get { return fRightType; }
            set { SetPropertyValue<int>("RightType", ref fRightType, value); }
        }
    }
}
