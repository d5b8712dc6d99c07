namespace PrilaDex.Administration.Interfaces.Models
{
    /// <summary>
    /// The accounts with which a new company database is set up: the administrator's and the
    /// user's, new or existing ones.
    /// </summary>
    public interface ILogParametersModel
    {
        bool AdmAndUsrChecked { get; set; }

        bool DBAdminOld { get; set; }

        string DBAdminName { get; set; }

        string DBAdminPassword { get; set; }

        bool DBUserOld { get; set; }

        string DBUserName { get; set; }

        string DBUserPassword { get; set; }
    }
}
