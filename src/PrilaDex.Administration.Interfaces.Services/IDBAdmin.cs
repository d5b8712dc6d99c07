using System.Security;

namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The database administrator's credentials that the program keeps.
    /// </summary>
    public interface IDBAdmin
    {
        string GetLogin();

        SecureString GetPassword();
    }
}
