/*
 * Stores and reads INI-style string settings in the database, each addressed by a profile (file)
 * name, a section and a key. Each operation opens its own context from the factory, builds a
 * command on that context's connection, opens the connection by hand, runs a stored procedure or a
 * parameterised query, and closes the connection. The int, decimal and bool getters all read
 * through GetProfileString and turn a missing or unparseable value into 0 or false instead of
 * failing. Each "User" variant builds the profile name from the logged-in user's login and then
 * calls the matching general method, so it throws when nobody is logged in.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ProfileRepository : IProfileRepository
    {
        private readonly ILoginService loginService;
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public ProfileRepository(ILoginService loginService, ITradeDbContextFactory tradeDbContextFactory)
        {
            this.loginService = loginService;
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Parameter names shared by every command below, so the stored procedures and the text
        /// query must declare parameters with exactly these names.
        /// </summary>
        private const string plik_ = "@plik";
        private const string sekcja_ = "@sekcja";
        private const string klucz_ = "@klucz";
        private const string napis_ = "@napis";

        public string GetProfileString(string profile, string section, string key)
        {
            // Null and empty arguments are rejected before any database work, and the exception
            // message is just the argument's name.
            if (string.IsNullOrEmpty(profile))
                throw new ArgumentException("profile");
            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("section");
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key");

            // Stays null when the procedure returns no row, so a missing key reaches callers as
            // null rather than as an exception.
            string retValue = null;

            using (var ctx = tradeDbContextFactory.Create())
            {
                DbCommand cmd = ctx.Database.Connection.CreateCommand();

                cmd.CommandText = "HM.amsys_GetProfileString";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter(plik_, profile));
                cmd.Parameters.Add(new SqlParameter(sekcja_, section));
                cmd.Parameters.Add(new SqlParameter(klucz_, key));

                // The connection is opened explicitly because a raw DbCommand, unlike EF queries,
                // does not open it itself.
                cmd.Connection.Open();
                var sqlQuery = cmd.ExecuteReader();

                // Only the first row is read, and the value comes from its "napis" column.
                if (sqlQuery.Read())
                {
                    retValue = (string)sqlQuery["napis"];
                }
                cmd.Connection.Close();
            }
            return retValue;

        }

        public string GetUserProfileString(string section, string key)
        {
            string profile = GetUserProfileName();
            return GetProfileString(profile, section, key);
        }

        public int GetProfileInt(string profile, string section, string key)
        {
            // A missing key gives null, and int.TryParse(null) fails, so both a missing and a
            // malformed value (for example "12abc") return 0.
            if (!int.TryParse(GetProfileString(profile, section, key), out int retValue))
                return 0;

            return retValue;
        }

        public int GetUserProfileInt(string section, string key)
        {
            if (!int.TryParse(GetUserProfileString(section, key), out int retValue))
                return 0;

            return retValue;
        }

        public decimal GetProfileDecimal(string profile, string section, string key)
        {
            // decimal.TryParse uses the current culture here, so whether "1,5" or "1.5" parses
            // depends on the thread's culture, and a failure returns 0.
            if (!decimal.TryParse(GetProfileString(profile, section, key), out decimal retValue))
                return 0m;

            return retValue;
        }

        public decimal GetUserProfileDecimal(string section, string key)
        {
            if (!decimal.TryParse(GetUserProfileString(section, key), out decimal retValue))
                return 0m;

            return retValue;
        }

        /// <summary>
        /// Tries the bool form first: "True" and "false" in any letter case parse directly.
        /// Otherwise a whole number is read as a flag, so "0" gives false and "1" or "-3" give
        /// true. Anything else, including a missing key, gives false.
        /// </summary>
        public bool GetUserProfileBool(string section, string key)
        {
            var readString = GetUserProfileString(section, key);

            //jeżeli można sparsować do bool to zwracamy taką wartość
            if (bool.TryParse(readString, out bool retValue))
                return retValue;

            //w innym wypadku próbujemy sparsować do inta i traktujemy wszystko różne od 0 jako true
            if (int.TryParse(readString, out int numericValue))
                return numericValue != 0;

            //Jeżeli nie udało się i to to zwracamy false
            return false;
        }

        /// <summary>
        /// Same rules as GetUserProfileBool, but for an explicit profile instead of the current
        /// user's.
        /// </summary>
        public bool GetProfileBool(string profile, string section, string key)
        {
            var readString = GetProfileString(profile, section, key);

            //jeżeli można sparsować do bool to zwracamy taką wartość
            if (bool.TryParse(readString, out bool retValue))
                return retValue;

            //w innym wypadku próbujemy sparsować do inta i traktujemy wszystko różne od 0 jako true
            if (int.TryParse(readString, out int numericValue))
                return numericValue != 0;

            //Jeżeli nie udało się i to to zwracamy false
            return false;
        }

        /// <summary>
        /// Returns every key of one section. An empty dictionary means the section has no rows, and
        /// the key lookup is case-sensitive because the dictionary uses the default string
        /// comparer.
        /// </summary>
        public Dictionary<string, string> GetProfileSection(string profile, string section)
        {
            if (string.IsNullOrEmpty(profile))
                throw new ArgumentException("profile");

            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("section");

            var retValue = new Dictionary<string, string>();

            using (var ctx = tradeDbContextFactory.Create())
            {
                DbCommand cmd = ctx.Database.Connection.CreateCommand();

                // A plain text query rather than a stored procedure, so it depends directly on the
                // HM.INIFILE columns plik, sekcja, klucz and napis.
                cmd.CommandText = @"SELECT klucz, napis FROM HM.INIFILE WHERE plik = @plik AND sekcja = @sekcja";
                cmd.CommandType = CommandType.Text;

                cmd.Parameters.Add(new SqlParameter(plik_, profile));
                cmd.Parameters.Add(new SqlParameter(sekcja_, section));

                cmd.Connection.Open();

                var sqlQuery = cmd.ExecuteReader();

                while (sqlQuery.Read())
                {
                    var key = (string)sqlQuery["klucz"];
                    var value = (string)sqlQuery["napis"];

                    // The indexer is used instead of Add, so if the table holds the same key twice
                    // the row read later silently replaces the earlier one instead of throwing.
                    retValue[key] = value;
                }
                cmd.Connection.Close();
            }

            return retValue;
        }

        public Dictionary<string, string> GetUserProfileSection(string section)
        {
            string profile = GetUserProfileName();
            return GetProfileSection(profile, section);
        }

        /// <summary>
        /// Writing null is treated as a delete, and the arguments are then checked inside
        /// RemoveProfileKey. An empty string is not null, so it is stored as a value.
        /// </summary>
        public void WriteProfileString(string profile, string section, string key, string value)
        {
            if (value == null)
            {
                RemoveProfileKey(profile, section, key);
                return;
            }

            if (string.IsNullOrEmpty(profile))
                throw new ArgumentException("profile");
            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("section");
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key");

            using (var ctx = tradeDbContextFactory.Create())
            {
                DbCommand cmd = ctx.Database.Connection.CreateCommand();

                cmd.CommandText = "HM.amsys_WriteProfileString";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter(plik_, profile));
                cmd.Parameters.Add(new SqlParameter(sekcja_, section));
                cmd.Parameters.Add(new SqlParameter(klucz_, key));
                cmd.Parameters.Add(new SqlParameter(napis_, value));

                cmd.Connection.Open();
                // The affected-row count is ignored, so this method never reports whether a row
                // was inserted or updated.
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        public void WriteUserProfileString(string section, string key, string value)
        {
            string profile = GetUserProfileName();
            WriteProfileString(profile, section, key, value);
        }

        /// <summary>
        /// Deletes one key through a stored procedure. The row count is not checked, so removing a
        /// key that does not exist gives no error.
        /// </summary>
        public void RemoveProfileKey(string profile, string section, string key)
        {
            if (string.IsNullOrEmpty(profile))
                throw new ArgumentException("profile");
            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("section");
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("key");

            using (var ctx = tradeDbContextFactory.Create())
            {
                DbCommand cmd = ctx.Database.Connection.CreateCommand();

                cmd.CommandText = "HM.amsys_RemoveProfileKey";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter(plik_, profile));
                cmd.Parameters.Add(new SqlParameter(sekcja_, section));
                cmd.Parameters.Add(new SqlParameter(klucz_, key));

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        public void RemoveUserProfileKey(string section, string key)
        {
            string profile = GetUserProfileName();
            RemoveProfileKey(profile, section, key);
        }

        /// <summary>
        /// Deletes a whole section through a stored procedure, with no check on how many rows were
        /// affected.
        /// </summary>
        public void RemoveProfileSection(string profile, string section)
        {
            if (string.IsNullOrEmpty(profile))
                throw new ArgumentException("profile");
            if (string.IsNullOrEmpty(section))
                throw new ArgumentException("section");

            using (var ctx = tradeDbContextFactory.Create())
            {
                DbCommand cmd = ctx.Database.Connection.CreateCommand();

                cmd.CommandText = "HM.amsys_RemoveProfileSection";
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter(plik_, profile));
                cmd.Parameters.Add(new SqlParameter(sekcja_, section));

                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
                cmd.Connection.Close();
            }
        }

        public void RemoveUserProfileSection(string section)
        {
            string profile = GetUserProfileName();
            RemoveProfileSection(profile, section);
        }

        /// <summary>
        /// The per-user profile is the login plus ".ini": login "abc" becomes "abc.ini". A null or
        /// empty login throws before any database call.
        /// </summary>
        private string GetUserProfileName() => string.IsNullOrEmpty(UserName)
                    ? throw new InvalidOperationException("Użytkownik musi być zalogowany do firmy")
                    : (UserName + ".ini");

        /// <summary>
        /// Null when no current user is set, which GetUserProfileName then turns into an
        /// InvalidOperationException.
        /// </summary>
        private string UserName => loginService.CurrentUser?.Login;
    }
}
