using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>The administrator's and the user's accounts with which a company database is set up.</summary>
    public class LogParametersModel : ILogParametersModel
    {
        public bool AdmAndUsrChecked { get; set; }

        public bool DBAdminOld { get; set; }

        public string DBAdminName { get; set; }

        public string DBAdminPassword { get; set; }

        public bool DBUserOld { get; set; }

        public string DBUserName { get; set; }

        public string DBUserPassword { get; set; }
    }
}
