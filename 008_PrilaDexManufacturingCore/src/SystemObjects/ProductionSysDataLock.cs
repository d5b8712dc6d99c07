/*
 * XPO record for a lock, keyed by an object name and key value pair and carrying the user ID and
 * workstation that hold it. As an XPLiteObject it has no soft delete or optimistic-locking column.
 */
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects
{
    public class ProductionSysDataLock : XPLiteObject
    {
        public ProductionSysDataLock(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        private int fUserID;
        public int UserID
        {
            get { return fUserID; }
            set { SetPropertyValue<int>("UserID", ref fUserID, value); }
        }

        private string fWorkstationID;
        [Size(300)]
        public string WorkstationID
        {
            get { return fWorkstationID; }
            set { SetPropertyValue<string>("WorkstationID", ref fWorkstationID, value); }
        }

        /// <summary>
        /// Composite primary key: the table allows at most one row per ObjectName and KeyValue
        /// pair, so inserting a second lock for the same pair fails.
        /// </summary>
        [Key]
        [Persistent]
        public SysLocksKeyStruct SysLocksKey;

        public struct SysLocksKeyStruct
        {
            [Persistent("ObjectName")]
            public string ObjectName;
            [Persistent("KeyValue")]
            public string KeyValue;
        }
    }
}
