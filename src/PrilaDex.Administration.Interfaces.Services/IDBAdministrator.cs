namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The server, database and administrator account with which a database is administered.
    /// </summary>
    public interface IDBAdministrator
    {
        string ServerName { get; }

        string DBName { get; }

        string Login { get; }

        string Password { get; }
    }
}
