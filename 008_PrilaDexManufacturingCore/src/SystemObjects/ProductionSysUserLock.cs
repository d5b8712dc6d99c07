/*
 * Maps one row of the MF.ProductionSysUserLock table as an XPO object. The row records which user,
 * host, worker and processes hold an entry for a module, with creation and last-responding times.
 * Each setter goes through SetPropertyValue, so XPO tracks the change.
 */
using System;
using DevExpress.Xpo;

namespace PrilaDex.Manufacturing.Core.SystemObjects {
    [Persistent("MF.ProductionSysUserLock")]
    public class ProductionSysUserLock : XPLiteObject {
        int fID;
        [Key(true)]
        public int ID {
            get { return fID; }
            set { SetPropertyValue<int>("ID", ref fID, value); }
        }
        int fUserID;
        public int UserID {
            get { return fUserID; }
            set { SetPropertyValue<int>("UserID", ref fUserID, value); }
        }
        string fHostID;
        /// <summary>
        /// Size(250) limits the HostID column to 250 characters.
        /// </summary>
        [Size(250)]
        public string HostID {
            get { return fHostID; }
            set { SetPropertyValue<string>("HostID", ref fHostID, value); }
        }
        int fWorkerID;
        public int WorkerID {
            get { return fWorkerID; }
            set { SetPropertyValue<int>("WorkerID", ref fWorkerID, value); }
        }
        int fProcessID;
        public int ProcessID {
            get { return fProcessID; }
            set { SetPropertyValue<int>("ProcessID", ref fProcessID, value); }
        }
        int fHMIProcessID;
        public int HMIProcessID {
            get { return fHMIProcessID; }
            set { SetPropertyValue<int>("HMIProcessID", ref fHMIProcessID, value); }
        }
        /// <summary>
        /// DateCreated and LastResponding are not nullable, so they read DateTime.MinValue until
        /// set.
        /// </summary>
        DateTime fDateCreated;
        public DateTime DateCreated {
            get { return fDateCreated; }
            set { SetPropertyValue<DateTime>("DateCreated", ref fDateCreated, value); }
        }
        DateTime fLastResponding;
        public DateTime LastResponding {
            get { return fLastResponding; }
            set { SetPropertyValue<DateTime>("LastResponding", ref fLastResponding, value); }
        }
        string fModuleCode;
        /// <summary>
        /// Size(10) limits ModuleCode to 10 characters.
        /// </summary>
        [Size(10)]
        public string ModuleCode
        {
            get { return fModuleCode; }
            set { SetPropertyValue<string>("ModuleCode", ref fModuleCode, value); }
        }
        public ProductionSysUserLock(Session session) : base(session) { }
        /// <summary>
        /// XPO calls AfterConstruction for newly created objects only; here it sets no defaults.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }

}
