using System.Collections.Generic;
using System.Data.SqlClient;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.DependencyContainer;
using PrilaDex.Manufacturing.Core.Helpers;

namespace PrilaDex.Manufacturing.Core.Application
{
    /// <summary>
    /// The manufacturing program's session, set by its start into Globals.BISession: the company's
    /// connections (DBSAConnection for the module's own SqlClient work, DBConnection for reports and
    /// lists), the XPO unit of work of the system objects, the logged-on user, the system parameters
    /// and the service container.
    /// </summary>
    public class SessionData
    {
        /// <summary>Connection opened with the program's (sa) login; its string is rebuilt by Globals.SqlConnectionToConnectionString.</summary>
        public SqlConnection DBSAConnection { get; set; }

        /// <summary>Connection of the logged-on user, used by report and list queries.</summary>
        public SqlConnection DBConnection { get; set; }

        /// <summary>Unit of work that holds the system objects (settings, locks, lists).</summary>
        public UnitOfWork DBSystemSession { get; set; }

        public UserInfo UserInfo { get; set; }

        /// <summary>System parameters (mf.ProductionSysSettings, planning settings); read after DBSystemSession is set.</summary>
        public ApplicationParameters Parameters { get; set; }

        /// <summary>True in the Forte edition (PZF), false in the PRP edition; picks the registry key.</summary>
        public bool Forte { get; set; }

        public ServiceContainer ServiceContainer { get; set; }

        /// <summary>Run-time classes of the list views, by view name (ProductionSysList.CreateDynamicObject).</summary>
        public Dictionary<string, DynamicDataTableClassInfo> DynamicClasses { get; } = new Dictionary<string, DynamicDataTableClassInfo>();

        /// <summary>Command timeout (seconds) of the report queries.</summary>
        public int ReportsTimeout { get; set; } = 30;

        /// <summary>Folder of the report definitions.</summary>
        public string ReportsPath { get; set; }

        /// <summary>Folder of the printout definitions.</summary>
        public string PrintoutsPath { get; set; }
    }

    /// <summary>The logged-on user of the session.</summary>
    public class UserInfo
    {
        public UserInfo(CurrentUserData currentUserData)
        {
            CurrentUserData = currentUserData;
        }

        public CurrentUserData CurrentUserData { get; }
    }

    /// <summary>
    /// Who is logged on and what he may see: a non-administrator sees only the departments, plan
    /// types and order types listed here.
    /// </summary>
    public class CurrentUserData
    {
        public int UserID { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public bool IsAdmin { get; set; }
        public List<int> DepartmentIDList { get; set; } = new List<int>();
        public List<int> PlanTypeIDList { get; set; } = new List<int>();
        public List<string> OrderTypCodeList { get; set; } = new List<string>();
    }
}
