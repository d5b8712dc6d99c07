/*
 * Manages the users kept in SSCommon.STUsers and their password hashes in
 * SSCommon.STUserPasswords, all through DALSql. Most public methods run their body through Do,
 * which first ensures the tables exist and then turns any exception into an error inside the
 * returned IResult, so callers check the result rather than catch. Passwords are written by
 * StorePassword, which uses a fresh random salt on each call, and checked by PasswordMatches,
 * which recomputes the hash with the stored salt. TryUser comes in three forms: on the current
 * database, on an explicit SqlConnection, and on another database reached by temporarily
 * reinitializing the main DAL plugins.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;

namespace Symfonia.Common.Users
{
    public class UsersUserNotFoundException : Exception
    {
        public UsersUserNotFoundException(string user) : base("Nie znaleziono użytkownika '" + user + "'.") { }
    }

    /// <summary>The users of the company database: read, saved, removed, and their passwords checked.</summary>
    public static class FUsers
    {
        /// <summary>
        /// The column list matches what CUser.Read reads, and the trailing space lets a WHERE
        /// clause be appended directly; the Guid column is filtered on but not selected.
        /// </summary>
        private const string Select = "SELECT Id, LoginName, Description, Disabled, Hidden, UserType, ActiveFrom, ActiveTo FROM SSCommon.STUsers ";

        /// <summary>
        /// Schema.Ensure runs inside the try, so a failure creating tables is reported like any
        /// other error, and the action never runs without the tables.
        /// </summary>
        private static IResult Do(string name, Action action)
        {
            var result = new CResult("FUsers." + name);
            try { Schema.Ensure(); action(); }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        public static IResult GetUser(IIdentifier id, out IUser user)
        {
            // The lambda fills this captured local, and the out parameter is assigned only after
            // Do returns, so on any failure the caller gets null together with the error.
            IUser found = null;
            var result = Do(nameof(GetUser), () =>
            {
                // A non-empty Guid takes precedence over the integer Id; a null id is looked up as
                // Id 0.
                found = id != null && id.GuidId != Guid.Empty
                    ? DALSql.Query(Select + "WHERE Guid = @p0", CUser.Read, id.GuidId).FirstOrDefault()
                    : DALSql.Query(Select + "WHERE Id = @p0", CUser.Read, id?.IntId ?? 0).FirstOrDefault();
                if (found == null) throw new UsersUserNotFoundException(id?.ToString());
            });
            user = found;
            return result;
        }

        public static IResult GetUser(string login, out IUser user)
        {
            IUser found = null;
            var result = Do(nameof(GetUser), () =>
            {
                found = DALSql.Query(Select + "WHERE LoginName = @p0", CUser.Read, login).FirstOrDefault();
                if (found == null) throw new UsersUserNotFoundException(login);
            });
            user = found;
            return result;
        }

        public static IResult GetUser(string login, out IIdentifier id)
        {
            var result = GetUser(login, out IUser user);
            id = user?.Id;
            return result;
        }

        public static IResult NewUser(out IUser user)
        {
            // Nothing is read or written here: CIdentifier.Empty makes a later SaveUser take the
            // insert branch.
            user = new CUser { Id = CIdentifier.Empty };
            return new CResult("FUsers.NewUser");
        }

        /// <summary>Inserts a new user (its Id is then set) or updates an existing one.</summary>
        public static IResult SaveUser(IUser user)
            => Do(nameof(SaveUser), () =>
            {
                int type = (int)user.Authentication;
                // A null or empty Id chooses INSERT; any other Id chooses UPDATE by its integer
                // value.
                if (CIdentifier.IsNullOrEmpty(user.Id))
                {
                    // The batch inserts the row and returns its new identity cast to int, which is
                    // read back as the scalar.
                    object id = DALSql.Scalar("INSERT INTO SSCommon.STUsers (LoginName, Description, Disabled, Hidden, UserType, ActiveFrom, ActiveTo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6); SELECT CAST(SCOPE_IDENTITY() AS int)",
                        user.LoginName, user.Description, user.Disabled, user.Hidden, type, user.ActiveFrom, user.ActiveTo);
                    // The new Id is written onto the passed object, so the caller's instance is
                    // updated in place.
                    user.Id = new CIdentifier(Convert.ToInt32(id));
                }
                else
                    DALSql.Execute("UPDATE SSCommon.STUsers SET LoginName = @p1, Description = @p2, Disabled = @p3, Hidden = @p4, UserType = @p5, ActiveFrom = @p6, ActiveTo = @p7 WHERE Id = @p0",
                        user.Id.IntId, user.LoginName, user.Description, user.Disabled, user.Hidden, type, user.ActiveFrom, user.ActiveTo);
                // The password is stored after the row is written so that a new user already has
                // an Id; clearing it afterwards keeps a second save from storing it again, while a
                // failure in StorePassword leaves it set.
                if (user.Password != null)
                {
                    StorePassword(user.Id.IntId, new CUserPassword(user.Password));
                    user.Password = null;
                }
            });

        /// <summary>
        /// Rows that refer to the user are deleted before the user row itself, all in one batch on
        /// the same parameter.
        /// </summary>
        public static IResult RemoveUser(IIdentifier userId)
            => Do(nameof(RemoveUser), () =>
                DALSql.Execute("DELETE FROM SSCommon.STUserOperations WHERE UserId = @p0; DELETE FROM SSCommon.STUserRoles WHERE UserId = @p0;" +
                               "DELETE FROM SSCommon.STUserPasswords WHERE UserId = @p0; DELETE FROM SSCommon.STUsers WHERE Id = @p0", userId.IntId));

        /// <summary>Sets a new password without knowing the old one (an administrator's reset).</summary>
        public static IResult ChangePassword(IIdentifier userId, CUserPassword newPassword)
            => Do(nameof(ChangePassword), () => StorePassword(userId.IntId, newPassword));

        public static IResult ChangePassword(IIdentifier userId, CUserPassword oldPassword, CUserPassword newPassword)
            => Do(nameof(ChangePassword), () =>
            {
                // The old password is checked before the policy, so a wrong old password is
                // reported even if the new one would also fail.
                if (!PasswordMatches(userId.IntId, oldPassword))
                    throw new UnauthorizedAccessException("Niepoprawne dotychczasowe hasło.");
                // Policy is built with MinLength 0 and no digit rule, so as created here IsMet
                // accepts any password, the empty one included.
                if (!Policy.IsMet(newPassword.Password))
                    throw new ArgumentException("Nowe hasło nie spełnia wymagań polityki haseł.");
                StorePassword(userId.IntId, newPassword);
            });

        private static void StorePassword(int userId, CUserPassword password)
        {
            // Sixteen salt bytes and the 32-byte hash from CUserPassword.Hash fit the
            // varbinary(16) and varbinary(32) columns.
            var salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            // Delete and insert together replace the user's single row, since UserId is that
            // table's primary key.
            DALSql.Execute("DELETE FROM SSCommon.STUserPasswords WHERE UserId = @p0; INSERT INTO SSCommon.STUserPasswords (UserId, Salt, Hash) VALUES (@p0, @p1, @p2)",
                userId, salt, password.Hash(salt));
        }

        /// <summary>A user with no stored password has an empty one.</summary>
        private static bool PasswordMatches(int userId, CUserPassword password)
        {
            var row = DALSql.Query("SELECT Salt, Hash FROM SSCommon.STUserPasswords WHERE UserId = @p0", r => new[] { (byte[])r[0], (byte[])r[1] }, userId).FirstOrDefault();
            // Without a stored row, only an empty password matches.
            if (row == null) return password.Password.Length == 0;
            return row[1].SequenceEqual(password.Hash(row[0]));
        }

        /// <summary>Checks a login: the user must exist, be enabled, and give its password (or be the Windows user).</summary>
        public static IResult TryUser(string login, CUserPassword password, bool integrated)
            => Do(nameof(TryUser), () =>
            {
                IUser user = DALSql.Query(Select + "WHERE LoginName = @p0", CUser.Read, login).FirstOrDefault();
                if (user == null) throw new UsersUserNotFoundException(login);
                if (user.Disabled) throw new UnauthorizedAccessException("Konto użytkownika '" + login + "' jest zablokowane.");
                bool ok = integrated
                    ? user.Authentication == UserAuthenticationMode.Windows && string.Equals(login, Environment.UserDomainName + "\\" + Environment.UserName, StringComparison.OrdinalIgnoreCase)
                    : PasswordMatches(user.Id.IntId, password);
                // The same message is used for a wrong password and a refused Windows login.
                if (!ok) throw new UnauthorizedAccessException("Niepoprawny login lub hasło.");
            });

        /// <summary>The same check, done on the database of the given open connection.</summary>
        public static IResult TryUser(System.Data.SqlClient.SqlConnection connection, string login, CUserPassword password, bool integrated)
        {
            var result = new CResult("FUsers.TryUser");
            try
            {
                IUser user;
                // Each reader is disposed before the next command runs, since one connection
                // cannot normally have two open readers.
                using (var cmd = new System.Data.SqlClient.SqlCommand(Select + "WHERE LoginName = @p0", connection))
                {
                    cmd.Parameters.AddWithValue("@p0", login ?? string.Empty);
                    using (var reader = cmd.ExecuteReader())
                        user = reader.Read() ? CUser.Read(reader) : null;
                }

                if (user == null) throw new UsersUserNotFoundException(login);
                if (user.Disabled) throw new UnauthorizedAccessException("Konto użytkownika '" + login + "' jest zablokowane.");
                bool ok;
                if (integrated)
                    ok = user.Authentication == UserAuthenticationMode.Windows && string.Equals(login, Environment.UserDomainName + "\\" + Environment.UserName, StringComparison.OrdinalIgnoreCase);
                else
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand("SELECT Salt, Hash FROM SSCommon.STUserPasswords WHERE UserId = @p0", connection))
                    {
                        cmd.Parameters.AddWithValue("@p0", user.Id.IntId);
                        using (var reader = cmd.ExecuteReader())
                            ok = reader.Read() ? ((byte[])reader[1]).SequenceEqual(password.Hash((byte[])reader[0])) : password.Password.Length == 0;
                    }
                }

                if (!ok) throw new UnauthorizedAccessException("Niepoprawny login lub hasło.");
            }
            catch (Exception e) { result.Add(e); }
            return result;
        }

        /// <summary>The same check, done on the database the given connection parameters name.</summary>
        public static IResult TryUser(DALPluginParameterHolderList connection, string login, CUserPassword password, bool integrated)
        {
            var result = new CResult("FUsers.TryUser");
            // The current parameters are kept so the main plugins can be pointed back after the
            // check.
            var previous = DALFInitialization.Parameters;
            result.Add(DALFInitialization.InitializeMainDALPlugins(connection));
            // The login is checked only if switching succeeded.
            if (result.Success) result.Add(TryUser(login, password, integrated));
            // Switching back happens whether the check passed or failed, but only when there were
            // earlier parameters, and its result is not added.
            if (previous != null) DALFInitialization.InitializeMainDALPlugins(previous);
            return result;
        }

        /// <summary>A Windows login must be "DOMAIN\user"; any other login must be a plain name.</summary>
        public static IResult ValidateLoginAndDomain(string login)
            => Do(nameof(ValidateLoginAndDomain), () =>
            {
                if (string.IsNullOrWhiteSpace(login)) throw new ArgumentException("Nie podano loginu.");
                int slash = login.IndexOf('\\');
                if (slash == 0 || slash == login.Length - 1 || login.IndexOf('\\', slash + 1) >= 0)
                    throw new ArgumentException("Niepoprawny login lub domena: '" + login + "'.");
            });

        /// <summary>
        /// GetPasswordPolicy hands out this same shared instance, not a copy.
        /// </summary>
        private static readonly CPasswordPolicy Policy = new CPasswordPolicy { MinLength = 0 };

        public static IResult GetPasswordPolicy(out IPasswordPolicy policy)
        {
            policy = Policy;
            return new CResult("FUsers.GetPasswordPolicy");
        }

        /// <summary>Writes the logged user's own configuration entries.</summary>
        public static IResult SaveCurrentUserConfig() => FConfig.SaveConfig(ConfigEntryScope.PERSON);
    }
}
