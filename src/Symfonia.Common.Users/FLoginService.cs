/*
 * Keeps the one user logged on in this process in a static field and records each session as a row
 * of SSCommon.STLoggedOnUsers, keyed by user and machine name. LogOn checks the credentials, loads
 * the user, ends any earlier session through LogOff, then stores the user, writes the session row
 * and raises UserLoggedOn. LogOff raises UserLoggingOff, deletes the row, clears the field and
 * raises UserLoggedOff. Callers read the user's id either through GetCurrentUserId, which first
 * raises LoginRequired so the host can log someone on, or through GetCurrentUserIdWithoutLogon,
 * which never does.
 */
using System;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Users
{
    /// <summary>The user logged on to the company database in this process.</summary>
    public static class FLoginService
    {
        /// <summary>
        /// Shared by the whole process with no locking; null means nobody is logged on.
        /// </summary>
        private static IUser _current;

        public static event ResultEventHandler<EventArgs> UserLoggedOn;
        public static event ResultEventHandler<EventArgs> UserLoggingOff;
        public static event ResultEventHandler<EventArgs> UserLoggedOff;

        /// <summary>Raised when an operation needs a logged user and none is; the host shows its log-on.</summary>
        public static event EventHandler<EventArgs> LoginRequired;

        public static bool IsAnyUserLoggedIn() => _current != null;

        /// <summary>Logs the user on after <see cref="FUsers.TryUser(string, CUserPassword, bool)"/> accepts it.</summary>
        public static IResult LogOn(string login, CUserPassword password, bool integrated)
        {
            var result = new CResult("FLoginService.LogOn");
            if (result.Check(FUsers.TryUser(login, password, integrated)).Error) return result;
            if (result.Check(FUsers.GetUser(login, out IUser user)).Error) return result;
            // When a UserLoggingOff handler returns an error, the earlier user stays logged on and
            // this log-on stops.
            if (_current != null && result.Check(LogOff()).Error) return result;
            _current = user;
            try
            {
                // A failed insert is added to the result, but the user stays logged on and
                // UserLoggedOn is still raised.
                DALSql.Execute("INSERT INTO SSCommon.STLoggedOnUsers (UserId, Host, LoggedOn) VALUES (@p0, @p1, GETDATE())", user.Id.IntId, Environment.MachineName);
            }
            catch (Exception e) { result.Add(e); }
            result.Add(ResultEvents.Raise(UserLoggedOn, null, EventArgs.Empty, "FLoginService.UserLoggedOn"));
            return result;
        }

        public static IResult LogOff()
        {
            var result = new CResult("FLoginService.LogOff");
            if (_current == null) return result;
            if (result.Check(ResultEvents.Raise(UserLoggingOff, null, EventArgs.Empty, "FLoginService.UserLoggingOff")).Error) return result;
            try
            {
                DALSql.Execute("DELETE FROM SSCommon.STLoggedOnUsers WHERE UserId = @p0 AND Host = @p1", _current.Id.IntId, Environment.MachineName);
            }
            catch (Exception e) { result.Add(e); }
            // Cleared even when deleting the session row failed, so the process no longer counts
            // the user as logged on.
            _current = null;
            result.Add(ResultEvents.Raise(UserLoggedOff, null, EventArgs.Empty, "FLoginService.UserLoggedOff"));
            return result;
        }

        /// <summary>The logged user's id; when nobody is logged, asks the host to log one on first.</summary>
        public static IResult GetCurrentUserId(out IIdentifier userId)
        {
            var result = new CResult("FLoginService.GetCurrentUserId");
            // Handlers run synchronously; if one of them logs a user on, the next line already
            // sees that user.
            if (_current == null) LoginRequired?.Invoke(null, EventArgs.Empty);
            userId = _current?.Id;
            // When nobody is logged on, even after LoginRequired, the out id is null and the
            // result carries the error.
            if (userId == null) result.Add(new UnauthorizedAccessException("Żaden użytkownik nie jest zalogowany."));
            return result;
        }

        /// <summary>The logged user's id, or null when nobody is logged; never asks for a log-on.</summary>
        public static IResult GetCurrentUserIdWithoutLogon(out IIdentifier userId)
        {
            userId = _current?.Id;
            return new CResult("FLoginService.GetCurrentUserIdWithoutLogon");
        }

        public static IResult GetCurrentUserNameAndId(out IIdentifier userId, out string userName)
        {
            var result = GetCurrentUserId(out userId);
            // The name comes from the same field as the id, so it is null exactly when the id is.
            userName = _current?.LoginName;
            return result;
        }

        /// <summary>Forgets every session recorded in a company database (after it was restored).</summary>
        public static IResult DeleteAllDataFromSTLoggedOnUsers(string serverName, string databaseName, string companyName)
        {
            var result = new CResult("FLoginService.DeleteAllDataFromSTLoggedOnUsers: " + companyName);
            try
            {
                // Starts from the current connection parameters and overrides only the server and
                // the database, so every other setting is reused for the named database.
                var parameters = DALPluginUtilities.GetCurrentParameters(null);
                parameters.HoldOnStringValue("SQLServer", serverName);
                parameters.HoldOnStringValue("Database", databaseName);
                using (var connection = new System.Data.SqlClient.SqlConnection(parameters.BuildConnectionString(true)))
                using (var cmd = new System.Data.SqlClient.SqlCommand("IF OBJECT_ID('SSCommon.STLoggedOnUsers') IS NOT NULL DELETE FROM SSCommon.STLoggedOnUsers", connection))
                {
                    connection.Open();
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }
    }
}
