/*
 * Manages SQL Server databases through SMO and ADO.NET. It tests connections and lists servers,
 * databases and logins; it checks and grants roles; and it creates logins and users. It also backs
 * up, verifies, restores, copies and drops databases. Static methods each build their own
 * ServerConnection from the server name and credentials passed in. Instance methods share the
 * Server object built by SetConnectionData and fall back to the database name given to the
 * constructor. BackupDB reports progress through BackupPercentComplete and records the server's
 * backup directory. Company joining and database validation pass parameter lists built by
 * SetMSSQLServerDALPluginParameters to FCompany and DALFInitialization.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Models;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Common.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Defs.Interfaces;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects.Company;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaDex.Administration.ApplicationLayer.Properties;
using System.Data.SqlClient;

namespace PrilaDex.Administration.ApplicationLayer
{
    using Database = Microsoft.SqlServer.Management.Smo.Database;
    /// <summary>
    /// An instance is bound to one server, one credential pair and one default database. The Server
    /// object it holds is rebuilt only by SetConnectionData or by BackupDB when asked for another
    /// database, and is disconnected by BackupDB and Dispose.
    /// </summary>
    public class DBAdministrator : ISQLServerDbBackupRestoreTool, IDisposable
    {
        /// <summary>
        /// Host part of the connected server name, used by IsLocalServer to compare against the
        /// machine name.
        /// </summary>
        protected string CurrentSqlServerName
        {
            get
            {
                string serverName = this.sqlServer.Name.ToLower();
                // Searches the lowercased name for a backslash followed by the instance name. For
                // "PC01\SQLEXPRESS" with instance "SQLEXPRESS" the search yields 4.
                int pos = serverName.LastIndexOf("\\" + this.sqlServer.InstanceName.ToLower());

                // With no instance, or no match after the first character, the name comes back in
                // its original case. Otherwise the lowercased prefix is returned, so the example
                // above gives "pc01".
                return string.IsNullOrEmpty(this.sqlServer.InstanceName) || pos <= 0
                    ? this.sqlServer.Name
                    : serverName.Substring(0, pos);
            }
        }

        private string serverName;
        private string login;
        private string password;
        private Server sqlServer;
        private string dBName;
        private string _lastBackupPath;
        /// <summary>
        /// Only an exact, case-insensitive match of the host name counts, so aliases such as "." or
        /// "localhost" give false.
        /// </summary>
        public bool IsLocalServer => Environment.MachineName.ToLower().Equals(CurrentSqlServerName.ToLower());
        /// <summary>
        /// True when the name ends with a backslash and the SageServer setting, compared
        /// case-insensitively. For example, with the setting "abc", "HOST\ABC" matches. A null name
        /// gives false.
        /// </summary>
        public static bool IsSageSqlInstance(string serverName) =>
                serverName != null ? serverName.ToLower().EndsWith($"\\{PrilaDex.Administration.ApplicationLayer.Properties.Settings.Default.SageServer.ToLower()}") : false;

        /// <summary>
        /// Fixed server role names, suitable as loginRoleName in CreateUserWithLogin.
        /// </summary>
        public class SqlServerRoles
        {
            public const string bulkAdmin = "bulkadmin";
            public const string dbCreator = "dbcreator";
            public const string diskAdmin = "diskadmin";
            public const string processAdmin = "processadmin";
            public const string securityAdmin = "securityadmin";
            public const string serverAdmin = "serveradmin";
            public const string setupAdmin = "setupadmin";
            public const string sysAdmin = "sysadmin";
        }

        /// <summary>
        /// Fixed database role names, suitable as userRoleName in CreateUserWithLogin or roleName
        /// in IsUserInSqlServerRole.
        /// </summary>
        public class SqlDatabaseRoles
        {
            public const string db_accessadmin = "db_accessadmin";
            public const string db_backupoperator = "db_backupoperator"; //can make backups 
            public const string db_datareader = "db_datareader"; //can read
            public const string db_datawriter = "db_datawriter"; //can write
            public const string db_ddladmin = "db_ddladmin";
            public const string db_denydatareader = "db_denydatareader";
            public const string db_denydatawriter = "db_denydatawriter";
            public const string db_owner = "db_owner";
            public const string db_securityadmin = "db_securityadmin";
        }

        /// <summary>
        /// A null or empty login selects Windows authentication. No default database is set, so
        /// instance methods that fall back to dBName see null.
        /// </summary>
        public DBAdministrator(string serverName, string login, string password)
        {
            this.SetConnectionData(serverName, login, password, string.IsNullOrEmpty(login));
        }

        /// <summary>
        /// Same as the three-argument constructor, but also stores the default database that
        /// instance methods use when they are given no database name.
        /// </summary>
        public DBAdministrator(string serverName, string databaseName, string login, string password)
        {
            this.SetConnectionData(serverName, login, password, string.IsNullOrEmpty(login));
            this.dBName = databaseName;
        }

        /// <summary>
        /// Copies server, database and credentials from another administrator description; an empty
        /// login there again means Windows authentication.
        /// </summary>
        public DBAdministrator(IDBAdministrator source) : this(source.ServerName, source.DBName, source.Login, source.Password)
        {
        }

        /// <summary>
        /// Replaces server and credentials and builds a fresh Server object, but keeps dBName
        /// unchanged.
        /// </summary>
        public void SetConnectionData(string serverName, string login, string password, bool windowsAuthentication)
        {
            this.serverName = serverName;

            // Under Windows authentication the stored login becomes empty. Both this method and
            // BackupDB treat an empty login as the sign that integrated security is used.
            if (windowsAuthentication)
            {
                this.login = string.Empty;
                this.password = string.Empty;
            }
            else
            {
                this.login = login;
                this.password = password;
            }

            // Resets the static switch for every instance and for the static GetDatabaseNames, not
            // only for this object.
            GetAllDatabases = false;

            try
            {
                ServerConnection serverConnection = new ServerConnection(this.serverName);

                // With a SQL login, integrated security is turned off. Otherwise the connection
                // keeps its default LoginSecure setting, which means Windows authentication.
                if (this.login != string.Empty)
                {
                    serverConnection.LoginSecure = false;
                    serverConnection.Login = this.login;
                    serverConnection.Password = this.password;
                }

                // Any exception while building the connection is caught below, leaving sqlServer
                // as it was. For a new instance it stays null, and the instance role and user
                // methods then return false.
                sqlServer = new Server(serverConnection);
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Starts from the current defaults of the MSSQL DAL plugin and overwrites nine keys. The
        /// key strings are used exactly as written, including the spelling "CreateMisingDB".
        /// </summary>
        public static DALPluginParameterHolderList SetMSSQLServerDALPluginParameters(string server, string database, bool createDatabase, bool saUserIntegrated,
            string saUserName, string saUserPassword, bool userIntegrated, string userName, string userPassword)
        {
            DALPluginParameterHolderList parameters = DALPluginUtilities.GetCurrentParameters(new Symfonia.Modules.DALPlugin.MSSQL.MSSQLServerDALPluginDefault());
            parameters.HoldOnStringValue("SQLServer", server);
            parameters.HoldOnStringValue("Database", database);
            parameters.HoldOnBoolValue("CreateMisingDB", createDatabase);
            parameters.HoldOnBoolValue("SAIntegrated", saUserIntegrated);
            parameters.HoldOnStringValue("SAUser", saUserName);
            parameters.HoldOnStringValue("SAPwd", saUserPassword);
            parameters.HoldOnBoolValue("Integrated", userIntegrated);
            parameters.HoldOnStringValue("UserName", userName);
            parameters.HoldOnStringValue("Password", userPassword);

            return parameters;
        }

        /// <summary>
        /// Builds two parameter sets. The first puts the caller's login into both the administrator
        /// and the user slots, with integrated security following windowsAuthentication. The second
        /// uses the given database administrator and user with SQL authentication. Neither asks for
        /// the database to be created.
        /// </summary>
        public static Symfonia.Common.Defs.CResult JoinCompany(string serverName, string databaseName, string login, string password, bool windowsAuthentication, string dbAdminName,
            string dbAdminPassword, string dbUserName, string dbUserPassword)
        {
            CResult res = new CResult("Dołączanie firmy");

            // Errors from FCompany.JoinCompany are collected into res rather than thrown.
            res.Check(FCompany.JoinCompany(
                   SetMSSQLServerDALPluginParameters(serverName, databaseName, false, windowsAuthentication, login, password, windowsAuthentication, login, password),
                   SetMSSQLServerDALPluginParameters(serverName, databaseName, false, false, dbAdminName, dbAdminPassword, false, dbUserName, dbUserPassword), true));

            return res;
        }

        /// <summary>
        /// Matches FDALPluginForteAppsDRUT.EncryptStringDelegate. It copies the input into the out
        /// parameter, encrypts it in place with FCrypt.Symmetric, and always returns a fresh
        /// result.
        /// </summary>
        IResult EncryptString(string toCode, out string coded)
        {
            coded = toCode;
            FCrypt.Symmetric.EncryptString(ref coded);

            return CResult.New("EncryptString");
        }

        /// <summary>
        /// Uses this instance's server and dBName, so the four-argument constructor must have set
        /// the database. The administrator and user credentials are taken from the stored plugin
        /// parameters for the named company, not from the caller.
        /// </summary>
        public Symfonia.Common.Defs.CResult ReJoinCompany(string companyName, string login, string password, bool windowsAuthentication)
        {
            CResult res = new CResult("Dołączanie firmy");

            DALPluginParameterHolderList parameters;
            IResult result = Symfonia.Common.DAL.FDALPluginForteAppsDRUT.GetMainPluginParameters(
                new Symfonia.Common.DAL.CConfiguredDatabaseInfo(this.serverName, this.dBName, companyName),
                out parameters, new Symfonia.Common.DAL.FDALPluginForteAppsDRUT.EncryptStringDelegate(this.EncryptString));
            // If reading the stored parameters failed or returned nothing, res is returned without
            // any error added.
            if (parameters != null && !result.Error)
            {
                res.Check(FCompany.JoinCompany(
                                       SetMSSQLServerDALPluginParameters(this.serverName, this.dBName, false, windowsAuthentication, login, password, windowsAuthentication, login, password),
                                       SetMSSQLServerDALPluginParameters(this.serverName, this.dBName, false, false, parameters.GetHoldedStringValue("SAUser"),
                                        parameters.GetHoldedStringValue("SAPwd"), false, parameters.GetHoldedStringValue("UserName"), parameters.GetHoldedStringValue("Password")), false));
            }

            return res;
        }

        /// <summary>
        /// As a side effect, the main DAL plugins are left initialized with this server and
        /// database before the check runs.
        /// </summary>
        public static Symfonia.Common.Defs.CResult ValidateDatabase(string serverName, string login, string password, bool windowsAuthentication, string databaseName)
        {
            CResult res = new CResult("Sprawdzenie poprawności bazy danych");

            DALFInitialization.InitializeMainDALPlugins(
                   SetMSSQLServerDALPluginParameters(serverName, databaseName, false, windowsAuthentication, login, password, windowsAuthentication, login, password));
            res.Check(FDatabase.CheckCanWorkOnSageSystemDatabase());

            return res;
        }

        /// <summary>
        /// Returns true only if Connect succeeds. Any exception, whether from an unreachable server
        /// or a rejected login, gives false.
        /// </summary>
        public static bool TestConnection(string serverName, string login, string password, bool windowsAuthentication)
        {
            ServerConnection serverConnection = new ServerConnection(serverName);
            try
            {
                serverConnection.LoginSecure = windowsAuthentication;
                if (!windowsAuthentication)
                {
                    serverConnection.Login = login;
                    serverConnection.Password = password;
                }
                serverConnection.Connect();
            }
            catch (Exception exc)
            {
                return false;
            }
            finally
            {
                // Runs on both paths to end the attempt; the return value is already decided by
                // then.
                serverConnection.Cancel();
            }
            return true;
        }

        /// <summary>
        /// When true, GetDatabaseNames asks the server directly even while an FCommonServer session
        /// is open. Every SetConnectionData call resets it to false.
        /// </summary>
        public static bool GetAllDatabases { get; set; }

        /// <summary>
        /// Looks up the server login mapped to a database user. Returns false only when connecting
        /// or querying throws. When no row matches, the method still returns true and dbUserLogin
        /// keeps the value the caller passed in.
        /// </summary>
        public static bool SetDBUserLoginIfExists(string serverName, bool windowsAuthentication, string adminLogin, string adminPassword, string dbName, string dbUser, ref string dbUserLogin)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = serverName ?? string.Empty;

            if (!windowsAuthentication)
            {
                builder.UserID = adminLogin ?? string.Empty;
                builder.Password = adminPassword ?? string.Empty;
            }
            else
            {
                builder.IntegratedSecurity = true;
            }

            // Gives up after 10 seconds. The connection is encrypted, and the server certificate
            // is accepted without validation.
            builder.ConnectTimeout = 10;
            builder.InitialCatalog = dbName ?? string.Empty;
            builder.Encrypt = true;
            builder.TrustServerCertificate = true;

            string connectionString = builder.ConnectionString;

            SqlConnection conn = new SqlConnection(connectionString);
            // sys.sysusers is read in the database named by InitialCatalog. Its sid is joined to
            // master logins, and the user name is bound as a parameter.
            String query = "SELECT sl.name FROM sys.sysusers su join master.sys.syslogins sl on su.sid=sl.sid AND su.name=@dbUser";

            try
            {
                conn.Open();
                SqlCommand command = new SqlCommand(query, conn);
                command.Parameters.AddWithValue("@dbUser", dbUser ?? string.Empty);
                // ExecuteScalar yields the first column of the first row, or null when the user
                // does not exist in that database.
                var result = command.ExecuteScalar();

                if (result != null)
                {
                    var resultString = result.ToString();

                    // An empty login name is treated like no match, so dbUserLogin is left as it
                    // was.
                    if (!string.IsNullOrEmpty(resultString))
                    {
                        dbUserLogin = resultString;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                conn.Close();
            }
            return true;
        }

        /// <summary>
        /// Uses Windows authentication with a 2-second connect timeout. A reachable server that
        /// rejects the current Windows account also gives false.
        /// </summary>
        public static bool CheckServerAvailability(string serverName)
        {
            ServerConnection serverConnection = new ServerConnection(serverName);
            try
            {
                serverConnection.ConnectTimeout = 2;
                serverConnection.LoginSecure = true;
                serverConnection.Connect();
            }
            catch (Exception exc)
            {
                return false;
            }
            finally
            {
                serverConnection.Cancel();
            }
            return true;
        }


        /// <summary>
        /// Chooses the source of the name list. The server is queried directly when no
        /// FCommonServer session is open, or when GetAllDatabases is true. Otherwise FDatabase
        /// supplies the databases it lists for the application.
        /// </summary>
        public static List<string> GetDatabaseNames(string serverName, string login, string password, bool windowsAuthentication)
        {
            var databases = new List<string>();

            if (!(FCommonServer.CurrentSessionOpened && !GetAllDatabases))
            {
                databases.AddRange(GetDatabasesFromServer(serverName, login, password, windowsAuthentication));
            }
            else
            {
                // CResult.Verify receives the DAL result; the out list it fills is what gets
                // returned.
                CResult.Verify(Symfonia.Common.DAL.FDatabase.GetServerDatabasesForApplication(out databases));
            }

            return databases;
        }

        /// <summary>
        /// Returns null only when GetDatabases caught an exception while setting up the connection.
        /// Otherwise it returns a name for each database in the SMO collection.
        /// </summary>
        public static List<string> GetDatabasesFromServer(string serverName, string login, string password, bool windowsAuthentication)
        {
            DatabaseCollection databases = DBAdministrator.GetDatabases(serverName, login, password, windowsAuthentication);

            if (databases == null)
            {
                return null;
            }

            List<string> databasesNames = new List<string>();
            foreach (Database database in databases)
            {
                databasesNames.Add(database.Name);
            }
            return databasesNames;
        }

        /// <summary>
        /// Returns a nullable value. Null means the connection or settings read failed. True means
        /// Mixed login mode, and any other mode gives false.
        /// </summary>
        public static bool? IsMixedModeEnabled(string serverName, string userName, string userPassword, bool windowsAuthentication)
        {
            try
            {
                ServerConnection serverConnection = new ServerConnection(serverName);

                if (!windowsAuthentication)
                {
                    serverConnection.LoginSecure = false;
                    serverConnection.Login = userName;
                    serverConnection.Password = userPassword;
                }

                Server tmpServer = new Server(serverConnection);

                // Connecting explicitly makes credential or network failures surface here, where
                // they turn into null, before the settings are read.
                tmpServer.ConnectionContext.Connect();

                return tmpServer.Settings.LoginMode == ServerLoginMode.Mixed;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Connects with Windows authentication and returns SUSER_NAME(), the login name the server
        /// sees for this process. A null server name or any failure gives null.
        /// </summary>
        public static string GetUserName(string serverName)
        {
            if (serverName == null)
            {
                return null;
            }

            string loggedInUserName = null;
            try
            {
                ServerConnection serverConnection = new ServerConnection(serverName);
                serverConnection.LoginSecure = true;
                serverConnection.Connect();
                object executeScalarResult = serverConnection.ExecuteScalar("select SUSER_NAME()");
                // Disconnects before converting the result, so the connection is released even
                // though only the scalar is used afterwards.
                serverConnection.Disconnect();
                loggedInUserName = executeScalarResult.ToString();
            }
            catch
            {
            }
            return loggedInUserName;
        }
        public static string GetSqlServerVersion(string serverName)
        {
            if (serverName == null)
            {
                return null;
            }

            string sqlServerVersion = null;
            try
            {
                ServerConnection serverConnection = new ServerConnection(serverName);
                serverConnection.LoginSecure = true;
                serverConnection.Connect();
                object executeScalarResult = serverConnection.ExecuteScalar("select @@version");
                serverConnection.Disconnect();
                sqlServerVersion = executeScalarResult.ToString();
            }
            catch
            {
            }

            return sqlServerVersion;
        }

        /// <summary>
        /// The version text, which is null when the server could not be queried, goes to
        /// FDatabase.CheckIfSqlServerIsSupported.
        /// </summary>
        public static bool CheckIfSqlServerIsSupported(string serverName)
        {
            return FDatabase.CheckIfSqlServerIsSupported(GetSqlServerVersion(serverName));
        }

        /// <summary>
        /// An empty name gives false without contacting the server. Otherwise the list comes from
        /// GetDatabaseNames, so the session and GetAllDatabases rule decides where it comes from.
        /// </summary>
        public static bool CheckIfDatabaseExists(string databaseName, string serverName, string login, string password, bool windowsAuthentication)
        {
            if (string.IsNullOrEmpty(databaseName)) return false;

            List<string> databases = GetDatabaseNames(serverName, login, password, windowsAuthentication);
            // Compares lowercased names, so "Firma" matches a database listed as "FIRMA".
            return databases.Exists(d => string.Equals(d.ToLower(), databaseName.ToLower()));
        }

        /// <summary>
        /// Asks SMO for the login by name. An absent login and any connection failure both give
        /// false, so the two cannot be told apart.
        /// </summary>
        public static bool CheckIfLoginExists(string loginName, string serverName, string login, string password, bool windowsAuthentication)
        {
            ServerConnection serverConnection = new ServerConnection(serverName);

            try
            {
                serverConnection.LoginSecure = windowsAuthentication;
                if (!windowsAuthentication)
                {
                    serverConnection.Login = login;
                    serverConnection.Password = password;
                }

                Server server = new Server(serverConnection);

                // The SMO name indexer yields null for a login the server does not have.
                return null != server.Logins[loginName];
            }
            catch (Exception exc)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the live SMO collection tied to a Server that is not disconnected here. Null
        /// means an exception was caught while building it.
        /// </summary>
        public static DatabaseCollection GetDatabases(string serverName, string login, string password, bool windowsAuthentication)
        {
            ServerConnection serverConnection = new ServerConnection(serverName);

            try
            {
                serverConnection.LoginSecure = windowsAuthentication;
                if (!windowsAuthentication)
                {
                    serverConnection.Login = login;
                    serverConnection.Password = password;
                }

                Server server = new Server(serverConnection);

                return server.Databases;
            }
            catch (Exception exc)
            {
                return null;
            }
        }

        /// <summary>
        /// Flattens a result into one space-separated string. If the result has errors, each
        /// message is joined with up to two levels of inner exception messages. For an error "A"
        /// whose inner is "B", whose inner is "C", the output is "A B C", and anything deeper is
        /// dropped. With no errors, the user information texts are joined instead.
        /// </summary>
        public static string GetResult(CResult res)
        {
            return string.Join(" ", ((res.GetErrors(true) is var excs) && excs != null && excs.Length > 0)
                                     ? excs.Select(e => e.Message + (e.InnerException != null ? " " + e.InnerException.Message +
                                           (e.InnerException.InnerException != null ? " " + e.InnerException.InnerException.Message : string.Empty) : string.Empty)).ToArray()
                                     : res.GetUsersInfos(string.Empty));
        }

        /// <summary>
        /// Reads the Name column of the SMO server enumeration table, in the form host or
        /// host\instance. Passing localOnly limits the search to this machine.
        /// </summary>
        public static List<string> GetSqlServerInstancesList(bool localOnly)
        {
            return Microsoft.SqlServer.Management.Smo.SmoApplication.EnumAvailableSqlServers(localOnly).Rows.Cast<DataRow>().Select(n => n.Field<string>("Name")).ToList<string>();
        }

        /// <summary>
        /// Wraps the instance list in an ObservableCollection so it can be bound to UI lists.
        /// </summary>
        public static ObservableCollection<string> GetSqlServerInstancesColl(bool localOnly)
        {
            return new ObservableCollection<string>(GetSqlServerInstancesList(localOnly));
        }

        /// <summary>
        /// Failures never throw out of this method: every exception, including a failed
        /// verification, is added to the returned result.
        /// </summary>
        public static CResult VerifyBackup(string serverName, string login, string password, bool windowsAuthentication, string fileName, string databaseName)
        {
            CResult res = new CResult("Sprawdzanie pliku kopii zapasowej");
            try
            {
                ServerConnection serverConnection = new ServerConnection(serverName);

                // Only SQL authentication changes the connection; otherwise it keeps its default
                // integrated security.
                if (!windowsAuthentication)
                {
                    serverConnection.LoginSecure = false;
                    serverConnection.Login = login;
                    serverConnection.Password = password;
                }
                Server srv = new Server(serverConnection);

                BackupDeviceItem bdi = null;
                bdi = new BackupDeviceItem(fileName, DeviceType.File);

                Restore rstr = new Restore();
                rstr.NoRecovery = true;

                rstr.Devices.Add(bdi);

                // The header table has one row per backup set in the file. Setting FileNumber to
                // the row count selects the last set; a file with three appended backups is
                // checked at set 3.
                DataTable dt = rstr.ReadBackupHeader(srv);
                rstr.FileNumber = dt.Rows.Count;

                rstr.Database = databaseName;

                string errMsg = string.Empty;
                // SqlVerify returns false with the server's message instead of throwing, so a
                // failure is turned into an exception below.
                if (!rstr.SqlVerify(srv, out errMsg))
                {
                    //just get the last ( ) deepest info
                    string resStr = string.Empty;
                    // Captures the text inside each pair of parentheses that holds no closing
                    // parenthesis. Only the last match is kept.
                    MatchCollection mc = Regex.Matches(errMsg, @"\(([^)]*?)\)");
                    if (mc != null && mc.Count > 0)
                    {
                        int idx = mc.Count - 1;
                        if (mc[idx].Groups.Count > 0)
                        {
                            // For "Verify failed (device error) (disk full.)" the last match's
                            // capture group holds "disk full.".
                            resStr = mc[idx].Groups[mc[idx].Groups.Count - 1].ToString();
                        }
                    }

                    // Trailing dots are trimmed, giving "disk full". If there was no parenthesised
                    // text, the whole message is used.
                    throw new Exception(!string.IsNullOrEmpty(resStr) ? resStr.TrimEnd(".".ToCharArray()) : errMsg);
                }
            }
            catch (Exception exc)
            {
                res.Add(exc);
            }

            return res;
        }
        /// <summary>
        /// Connects with the given credentials, restores through RestoreDb, and reports any
        /// exception in the returned result. Disconnect is reached only when the restore succeeds.
        /// </summary>
        public static CResult RestoreDatabase(string serverName,
                                      string login,
                                      string password,
                                      bool windowsAuthentication,
                                      string fileName,
                                      string databaseName,
                                      bool overWriteDatabase = false)
        {
            CResult res = new CResult("Odtwarzanie bazy danych z kopii zapasowej");
            try
            {
                ServerConnection serverConnection = new ServerConnection(serverName);

                if (!windowsAuthentication)
                {
                    serverConnection.LoginSecure = false;
                    serverConnection.Login = login;
                    serverConnection.Password = password;
                }

                Server srv = new Server(serverConnection);
                RestoreDb(fileName, databaseName, overWriteDatabase, srv);

                srv.ConnectionContext.Disconnect();
            }
            catch (Exception exc)
            {
                res.Add(exc);
            }

            return res;
        }

        /// <summary>
        /// Shared by both RestoreDatabase methods. It restores the last backup set in the file into
        /// databaseName and places the data files in the server's default data folder.
        /// </summary>
        private static void RestoreDb(string fileName, string databaseName, bool overWriteDatabase, Server srv)
        {
            // The optional SQLConnectionStatementTimeout setting must be an integer number of
            // seconds. A non-numeric value makes Int32.Parse throw, and the caller adds that to
            // its result.
            if (ConfigurationManager.AppSettings.AllKeys.Contains("SQLConnectionStatementTimeout"))
            {
                string sqlConnectionStatementTimeout = ConfigurationManager.AppSettings["SQLConnectionStatementTimeout"];

                srv.ConnectionContext.StatementTimeout = Int32.Parse(sqlConnectionStatementTimeout);
            }

            BackupDeviceItem bdi = null;
            bdi = new BackupDeviceItem(fileName, DeviceType.File);

            Restore rstr = new Restore();
            rstr.Devices.Add(bdi);

            DataTable dt = rstr.ReadBackupHeader(srv);
            // As in VerifyBackup, the row count picks the newest backup set in the file.
            rstr.FileNumber = dt.Rows.Count;

            rstr.Database = databaseName;
            // Overwriting restores with REPLACE and first ends every session on the target
            // database, which a restore over an existing database needs.
            if (overWriteDatabase)
            {
                rstr.ReplaceDatabase = true;
                srv.KillAllProcesses(databaseName);
            }

            DataTable fl = rstr.ReadFileList(srv);

            // The server's default data folder is used, falling back to the folder of master when
            // no default is configured.
            string dataBasePath = srv.Settings.DefaultFile;
            if (string.IsNullOrEmpty(dataBasePath)) dataBasePath = srv.Information.MasterDBPath;

            // Each file is renamed after the target database and keeps its extension. With
            // databaseName "Shop", files "x.mdf" and "x_log.ldf", and a data folder "D:\Data",
            // they become "D:\Data\Shop.mdf" and "D:\Data\Shop.ldf".
            foreach (DataRow r in fl.Rows)
            {
                rstr.RelocateFiles.Add(
                    new RelocateFile((string)r["LogicalName"], Path.Combine(dataBasePath, databaseName + Path.GetExtension((string)r["PhysicalName"]))));
            }
            rstr.SqlRestore(srv);

            rstr.Devices.Remove(bdi);
        }

        /// <summary>
        /// Uses the shared Server object without disconnecting it afterwards. Any exception,
        /// including one caused by a null sqlServer, is added to the returned result.
        /// </summary>
        public CResult RestoreDatabase(string fileName, string databaseName, bool overWriteDatabase = false)
        {
            CResult res = new CResult("Odtwarzanie bazy danych z kopii zapasowej");
            try
            {
                RestoreDb(fileName, databaseName, overWriteDatabase, this.sqlServer);
            }
            catch (Exception exc)
            {
                res.Add(exc);
            }

            return res;
        }

        /// <summary>
        /// Connects by name alone, so Windows authentication is used. Returns the server's default
        /// backup folder, or null on any failure.
        /// </summary>
        public static string GetDefaultBackupLocation(string serverName)
        {
            string location = null;
            try
            {
                Server sqlSrv = new Server(serverName);
                location = sqlSrv.BackupDirectory;
            }
            catch { }
            return location;
        }

        /// <summary>
        /// Always uses SQL authentication and opens the named database directly, with a 10-second
        /// timeout and encryption that trusts the server certificate. Only SqlException gives
        /// false; other exceptions reach the caller.
        /// </summary>
        public static bool TestConnection(string serverName, string dbName, string login, string password)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = serverName ?? string.Empty,
                InitialCatalog = dbName ?? string.Empty,
                UserID = login ?? string.Empty,
                Password = password ?? string.Empty,
                ConnectTimeout = 10,
                Encrypt = true,
                TrustServerCertificate = true
            };

            using (SqlConnection con = new SqlConnection(builder.ConnectionString))
            {
                try
                {
                    con.Open();

                    return true;
                }
                catch (SqlException er)
                {
                    return false;
                }
                finally
                {
                    con.Close();
                }
            }
        }

        /// <summary>
        /// Relays SMO backup progress from BackupDB to subscribers.
        /// </summary>
        public event BackupPercentCompleteEventHandler BackupPercentComplete;
        /// <summary>
        /// Forwards SMO progress, keeping the original sender and event arguments.
        /// </summary>
        private void bk_PercentComplete(object sender, PercentCompleteEventArgs e)
        {
            if (BackupPercentComplete != null)
            {
                BackupPercentComplete(sender, e);
            }
        }
        /// <summary>
        /// Static event, so subscribers receive raises made from any instance or caller.
        /// </summary>
        public static event DisconnectCompanyEventHandler DisconnectCompany;
        /// <summary>
        /// Raises DisconnectCompany with the given sender and arguments for every current
        /// subscriber.
        /// </summary>
        public static void DisconnectCompanySend(object ob, DisconnectCompanyEventArgs args) => DisconnectCompany.Invoke(ob, args);

        #region eForms

        /// <summary>
        /// Returns the server's default backup folder, as recorded by BackupDB, not the full path
        /// of the written file. A failing backup surfaces as the exception BackupDB throws.
        /// </summary>
        public virtual string BackupDbReturnPath(string dbName, string fileName)
        {
            if (this.BackupDB(dbName, fileName))
            {
                return this._lastBackupPath;
            }

            return null;
        }

        /// <summary>
        /// Same backup without creating the target directory.
        /// </summary>
        public bool BackupDB(string dbName, string fileName)
        {
            return this.BackupDB(dbName, fileName, false);
        }

        /// <summary>
        /// Makes a full database backup to fileName with the shared Server. It returns true on
        /// success; otherwise it throws an Exception carrying only a message, and it disconnects in
        /// every case.
        /// </summary>
        public bool BackupDB(string dbName, string fileName, bool createDirectory)
        {
            try
            {
                // The Server is rebuilt when missing or when a database other than dBName is
                // requested. dBName itself is not changed, so each call for another database
                // builds a new Server.
                if (this.sqlServer == null || dbName != this.dBName)
                {
                    ServerConnection serverConnection = new ServerConnection(this.serverName);

                    // An empty stored login means Windows authentication, as set by
                    // SetConnectionData.
                    if (this.login != string.Empty)
                    {
                        serverConnection.LoginSecure = false;
                        serverConnection.Login = this.login;
                        serverConnection.Password = this.password;
                    }

                    this.sqlServer = new Server(serverConnection);
                }

                if (ConfigurationManager.AppSettings.AllKeys.Contains("SQLConnectionStatementTimeout"))
                {
                    string sqlConnectionStatementTimeout = ConfigurationManager.AppSettings["SQLConnectionStatementTimeout"];

                    this.sqlServer.ConnectionContext.StatementTimeout = Int32.Parse(sqlConnectionStatementTimeout);
                }

                // The directory is checked and created on this machine's file system, while
                // SqlBackup writes the file on the server side. The two only coincide for a local
                // server or a shared path.
                if (createDirectory) CreateDirectoryIfDoesntExists(fileName);

                Database dataBase = null;
                // An unknown dbName makes dataBase null, and the exception raised on the next
                // access leaves through the catch below.
                dataBase = this.sqlServer.Databases[dbName];

                Backup bk = new Backup();
                bk.PercentComplete += bk_PercentComplete;

                bk.Action = BackupActionType.Database;
                // The file name doubles as backup set name and as the disk device path. A name
                // without a folder is placed in the server's backup directory, which is where
                // CopyBackup later looks for it.
                bk.BackupSetName = fileName;
                bk.Database = dataBase.Name;

                BackupDeviceItem bdi = null;
                bdi = new BackupDeviceItem(bk.BackupSetName, DeviceType.File);

                bk.Devices.Add(bdi);
                // Incremental set to false means a full backup, not a differential one.
                bk.Incremental = false;
                bk.LogTruncation = BackupTruncateLogType.TruncateOnly;
                bk.SqlBackup(this.sqlServer);

                bk.Devices.Remove(bdi);

                bk.PercentComplete -= bk_PercentComplete;
                // Only the server's backup directory is stored here; BackupDbReturnPath hands it
                // out.
                this._lastBackupPath = this.sqlServer.BackupDirectory;
            }
            catch (Exception exc)
            {
                // When there is an inner exception, the new message is its full ToString text;
                // otherwise it is the outer message. The original exception type is not preserved.
                throw new Exception(exc.InnerException != null ? exc.InnerException.ToString() : exc.Message.ToString());
            }
            finally
            {
                // Disconnects the shared connection after every attempt, whether the backup
                // succeeded or failed.
                if (this.sqlServer != null && this.sqlServer.ConnectionContext != null)
                    this.sqlServer.ConnectionContext.Disconnect();
            }

            return true;
        }

        /// <summary>
        /// Checks permissions on the parent folder of fullPath and creates it if needed. A bare
        /// file name has no folder part, so nothing is done.
        /// </summary>
        private void CreateDirectoryIfDoesntExists(string fullPath)
        {
            string directory = System.IO.Path.GetDirectoryName(fullPath);
            if (string.IsNullOrEmpty(directory)) return;

            if (!HasReadWritePermission(directory))
                throw new UnauthorizedAccessException("User don't have permission to write files.");

            if (!System.IO.Directory.Exists(directory)) System.IO.Directory.CreateDirectory(directory);
        }

        /// <summary>
        /// Reads explicit and inherited ACL rules keyed by SID. It returns true as soon as one rule
        /// includes both ReadData and WriteData, whatever the identity or whether the rule allows
        /// or denies. Any exception, such as a missing folder, is written to the console and gives
        /// false.
        /// </summary>
        public static bool HasReadWritePermission(string folderPath)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                AuthorizationRuleCollection accessRules = dirInfo.GetAccessControl().GetAccessRules(true, true, typeof(SecurityIdentifier));
                foreach (FileSystemAccessRule rule in accessRules)
                {
                    if (rule.FileSystemRights.HasFlag(FileSystemRights.WriteData) &&
                                        rule.FileSystemRights.HasFlag(FileSystemRights.ReadData))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Handle any exceptions
                Console.WriteLine("Error checking permissions: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Backs up the constructor's default database, so the Server is rebuilt only if it is
        /// null.
        /// </summary>
        public bool BackupDB(string fileName)
        {
            return this.BackupDB(this.dBName, fileName);
        }

        /// <summary>
        /// Asks the company database for the server's backup folder, first through a stored
        /// procedure and then through a scalar function. All failures are swallowed, so the result
        /// is an empty string rather than null.
        /// </summary>
        public string GetDefaultBackupLocation()
        {
            string locationPath = string.Empty; ;
            try
            {
                if (this.sqlServer != null && this.sqlServer.ConnectionContext != null)
                {
                    string schemaName = "SSCommon";
                    // SSCommon is used unless the database exists and lacks that schema, in which
                    // case dbo is used. If the database is missing from the server, SSCommon
                    // stays.
                    if (this.sqlServer.Databases.Contains(this.dBName) && !this.sqlServer.Databases[this.dBName].Schemas.Contains(schemaName))
                        schemaName = "dbo";

                    // Doubles closing brackets so the name stays inside one bracketed identifier:
                    // "a]b" becomes "[a]]b]".
                    string quotedDbName = this.dBName?.Replace("]", "]]");

                    try
                    {
                        locationPath = this.sqlServer.ConnectionContext.ExecuteScalar("EXECUTE [" + quotedDbName + "].[" + schemaName + "].sp_SQLServerBackupDir ").ToString();
                    }
                    catch (Exception exc)
                    {
                        try
                        {
                            // Fallback for databases that provide the folder through the
                            // fnSQLServerBackupDir function instead of the procedure.
                            locationPath = this.sqlServer.ConnectionContext.ExecuteScalar(string.Format("SELECT [{0}].[{1}].fnSQLServerBackupDir() as backuppath", quotedDbName, schemaName)).ToString();
                        }
                        catch (Exception exc1)
                        {
                        }
                    }
                }
            }
            catch (Exception exc)
            {
            }

            return locationPath;
        }

        /// <summary>
        /// Copies a backup written by BackupDB from the server's backup folder to folderPath. The
        /// folder must be reachable by path from this machine. It returns false when the source is
        /// missing or an ACL check fails, before any copying.
        /// </summary>
        public bool CopyBackup(string fileName, string folderPath, bool deleteFile, string encPassword = null)
        {
            string backupLocation = this.GetDefaultBackupLocation();
            if (backupLocation == null)
            {
                return false;
            }

            string path1 = System.IO.Path.Combine(backupLocation, fileName);

            if (!System.IO.File.Exists(path1))
                return false;

            // The ACL checks accept any allowing rule for any account that includes the requested
            // rights; they do not check the current user.
            if (!this.CheckUserAccess2File(path1, FileSystemRights.Read))
                return false;

            if (!this.CheckUserAccess2Folder(folderPath, FileSystemRights.Write))
                return false;

            if (deleteFile && !this.CheckUserAccess2File(path1, FileSystemRights.Delete)) return false;

            string path = System.IO.Path.Combine(folderPath, fileName);
            // An existing file of the same name in folderPath is overwritten.
            System.IO.File.Copy(path1, path, true);

            // With a password, the copied file is packed into a zip with AES-128 encryption and
            // saved over the same path, keeping the backup's file name.
            if (!string.IsNullOrEmpty(encPassword))
            {
                using (DevExpress.Compression.ZipArchive archive = new DevExpress.Compression.ZipArchive())
                {
                    DevExpress.Compression.ZipFileItem file = archive.AddFile(path, "/");
                    file.EncryptionType = DevExpress.Compression.EncryptionType.Aes128;
                    file.Password = encPassword;
                    archive.Save(path);
                }
            }

            // The source is removed only after the copy, and any encryption, finished without
            // throwing.
            if (deleteFile)
                System.IO.File.Delete(path1);

            return true;
        }

        /// <summary>
        /// Drops the company database after ending its connections. With loginSecure the current
        /// Windows account is used. Otherwise explicit login parameters take precedence over the
        /// company's stored administrator credentials. It returns true on success, and failures
        /// throw to the caller.
        /// </summary>
        public static bool DropDatabase(ICompanyInfo cInfo, ILoginParams loginParams = null, bool loginSecure = false)
        {
            ServerConnection serverConnection = new ServerConnection(cInfo.ServerName);
            serverConnection.LoginSecure = loginSecure;
            if (!loginSecure)
            {
                if (loginParams != null)
                {
                    serverConnection.Login = loginParams.Login;
                    serverConnection.Password = loginParams.Password;
                }
                else
                {
                    serverConnection.Login = cInfo.DbAdminName;
                    // The stored administrator password is a secure string and is converted to
                    // plain text for the SMO connection.
                    serverConnection.Password = cInfo.DbAdminPassword.ConvertToUnsecureString();
                }
            }

            Server server = new Server(serverConnection);

            server.KillDatabase(cInfo.DatabaseName);

            return true;
        }

        /// <summary>
        /// Checks a SQL login's sysadmin membership by connecting with that same login.
        /// </summary>
        public static bool UserIsSysAdmin(string serverName, ILoginParams loginParams)
        {
            return UserIsSysAdmin(serverName, loginParams.Login, loginParams.Password, false);
        }

        /// <summary>
        /// Under Windows authentication the current Windows account name is checked and the
        /// password is ignored. Otherwise explicit login parameters take precedence over the
        /// company's stored administrator.
        /// </summary>
        public static bool UserIsSysAdmin(ICompanyInfo cInfo, ILoginParams loginParams = null, bool loginSecure = false)
        {
            string userName = loginSecure ? System.Security.Principal.WindowsIdentity.GetCurrent().Name : (loginParams != null ? loginParams.Login : cInfo.DbAdminName);
            string userPassword = loginParams != null ? loginParams.Password : cInfo.DbAdminPassword.ConvertToUnsecureString();

            return UserIsSysAdmin(cInfo.ServerName, userName, userPassword, loginSecure);
        }

        /// <summary>
        /// Connects as userName and asks whether that name holds the sysadmin server role. Any
        /// connection or query failure gives false.
        /// </summary>
        public static bool UserIsSysAdmin(string serverName, string userName, string userPassword, bool windowsAuthentication)
        {
            // Single quotes are doubled for the string literal, so O'Brien is sent as 'O''Brien'.
            String query = "SELECT IS_SRVROLEMEMBER('sysadmin', '" + userName?.Replace("'", "''") + "')";

            ServerConnection serverConnection = new ServerConnection(serverName);

            bool isSysAdmin = false;
            try
            {
                serverConnection.LoginSecure = windowsAuthentication;
                if (!windowsAuthentication)
                {
                    serverConnection.Login = userName;
                    serverConnection.Password = userPassword;
                }
                serverConnection.Connect();
                // IS_SRVROLEMEMBER returns 1 for a member, 0 for a non-member and NULL for an
                // unknown name. NULL ends up as false.
                var r = serverConnection.ExecuteScalar(query) as int?;
                isSysAdmin = r.GetValueOrDefault() == 1 ? true : false;
            }
            catch (Exception)
            {
            }
            finally
            {
                serverConnection.Disconnect();
            }

            return isSysAdmin;
        }

        /// <summary>
        /// Returns the administrator's login with the secure password turned into a plain string.
        /// </summary>
        public static ILoginParams GetDBAdminCredential(IDBAdmin admin)
        {
            var password = admin.GetPassword();
            return new LoginParams(admin.GetLogin(), password.ConvertToUnsecureString());
        }

        /// <summary>
        /// Checks membership in a database role for a database user, falling back to dBName. It
        /// returns false when there is no Server, the database is absent, or the user does not
        /// exist there.
        /// </summary>
        public bool IsUserInSqlServerRole(string userName, string roleName, string databaseName = null)
        {
            if (this.sqlServer != null)
            {
                databaseName = string.IsNullOrEmpty(databaseName) ? this.dBName : databaseName;

                if (!string.IsNullOrEmpty(databaseName) && this.sqlServer.Databases.Contains(databaseName))
                {
                    Database database = this.sqlServer.Databases[databaseName];

                    if (database.Users.Contains(userName))
                    {
                        return database.Users[userName].IsMember(roleName);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Passes the connection's SQL login name as the database user name, so a match requires a
        /// database user with the same name as the login.
        /// </summary>
        public bool IsCurrentUserInSqlServerRole(string roleName, string databaseName = null)
        {
            return IsUserInSqlServerRole(this.sqlServer.ConnectionContext.Login, roleName, databaseName);
        }

        /// <summary>
        /// Makes sure a login and a mapped database user exist in the target database, defaulting
        /// to dBName. It returns true once the database is found, and false when there is no Server
        /// or no such database.
        /// </summary>
        public bool CreateUserWithLogin(string userName, string loginName, string loginPassword,
            bool integratedUser = false,
            string userRoleName = null,
            string loginRoleName = null,
            string databaseName = null)
        {
            if (this.sqlServer != null)
            {
                databaseName = string.IsNullOrEmpty(databaseName) ? this.dBName : databaseName;

                if (!string.IsNullOrEmpty(databaseName) && this.sqlServer.Databases.Contains(databaseName))
                {
                    Database database = this.sqlServer.Databases[databaseName];

                    // A new login gets loginRoleName as a server role. An existing login is left
                    // unchanged, and loginRoleName is not applied to it.
                    if (!this.sqlServer.Logins.Contains(loginName))
                    {
                        // With integratedUser the login is a Windows account, so loginName must
                        // name one.
                        Login login = new Login(sqlServer, loginName) { LoginType = integratedUser ? LoginType.WindowsUser : LoginType.SqlLogin };
                        login.Create(loginPassword);

                        if (!string.IsNullOrEmpty(loginRoleName))
                        {
                            login.AddToRole(loginRoleName);
                        }
                    }

                    if (database.Users.Contains(userName))
                    {
                        User dbUser = database.Users[userName];
                        dbUser.Login = loginName;

                        if (!string.IsNullOrEmpty(userRoleName))
                        {
                            // The role is added only when the user is not already a member, so
                            // repeated calls do not add it twice.
                            if (!this.IsUserInSqlServerRole(userName, userRoleName, databaseName))
                                dbUser.AddToRole(userRoleName);
                        }

                        return true;
                    }
                    else
                    {
                        // A new user is mapped to loginName before Create and then receives the
                        // database role, if one was given.
                        User dbUser = new User(this.sqlServer.Databases[databaseName], userName);
                        dbUser.Login = loginName;
                        dbUser.Create();

                        if (!string.IsNullOrEmpty(userRoleName))
                        {
                            dbUser.AddToRole(userRoleName);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates roleName in the target database, defaulting to dBName, with select, insert,
        /// update, delete, execute and references granted at database level. Returns true only when
        /// it created the role; an existing role, a missing database or no Server gives false.
        /// </summary>
        public bool AddRoleForUser(string roleName, string databaseName = null)
        {
            if (this.sqlServer != null)
            {
                databaseName = string.IsNullOrEmpty(databaseName) ? this.dBName : databaseName;

                if (!string.IsNullOrEmpty(databaseName) && this.sqlServer.Databases.Contains(databaseName))
                {
                    Database database = this.sqlServer.Databases[databaseName];

                    if (!this.RoleExistsInDatabase(roleName, database))
                    {
                        DatabaseRole dbRole = new DatabaseRole(database, roleName);
                        dbRole.Create();

                        DatabasePermissionSet sqlPermission = new DatabasePermissionSet();
                        sqlPermission.Add(DatabasePermission.Select);
                        sqlPermission.Add(DatabasePermission.Insert);
                        sqlPermission.Add(DatabasePermission.Update);
                        sqlPermission.Add(DatabasePermission.Delete);
                        sqlPermission.Add(DatabasePermission.Execute);
                        sqlPermission.Add(DatabasePermission.References);

                        database.Grant(sqlPermission, roleName);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the database, defaulting to dBName, and returns false when there is no Server
        /// or the database is absent.
        /// </summary>
        public bool RoleExistsInDatabase(string roleName, string databaseName = null)
        {
            if (this.sqlServer != null)
            {
                databaseName = string.IsNullOrEmpty(databaseName) ? this.dBName : databaseName;

                if (!string.IsNullOrEmpty(databaseName) && this.sqlServer.Databases.Contains(databaseName))
                {
                    var database = this.sqlServer.Databases[databaseName];
                    return RoleExistsInDatabase(roleName, database);
                }
            }

            return false;
        }

        /// <summary>
        /// A null database counts as having no roles.
        /// </summary>
        private bool RoleExistsInDatabase(string roleName, Database database)
        {
            return database != null && database.Roles.Contains(roleName);
        }

        /// <summary>
        /// Looks up loginName in the SMO logins collection of the shared Server; false when there
        /// is no Server.
        /// </summary>
        public bool LoginExistsOnServer(string loginName)
        {
            return this.sqlServer != null && this.sqlServer.Logins != null && this.sqlServer.Logins.Contains(loginName);
        }

        /// <summary>
        /// Passes when any rule allowing access, for any account, includes every bit in rights.
        /// Deny rules and the current user's identity are not considered, and any exception gives
        /// false.
        /// </summary>
        private bool CheckUserAccess2Folder(string folderName, FileSystemRights rights)
        {
            DirectoryInfo dInfo = new DirectoryInfo(folderName);

            try
            {
                foreach (FileSystemAccessRule fSecurity in dInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount)))
                {
                    // Checks that all requested bits are present: Read is a group of bits, so a
                    // FullControl rule passes while a rule holding only ReadData does not.
                    if ((fSecurity.FileSystemRights & rights) == rights && fSecurity.AccessControlType == AccessControlType.Allow)
                        return true;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same test as CheckUserAccess2Folder, applied to a file's ACL.
        /// </summary>
        private bool CheckUserAccess2File(string fileName, FileSystemRights rights)
        {
            FileInfo fInfo = new FileInfo(fileName);

            try
            {
                foreach (FileSystemAccessRule fSecurity in fInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount)))
                {
                    if ((fSecurity.FileSystemRights & rights) == rights && fSecurity.AccessControlType == AccessControlType.Allow)
                        return true;
                }
            }
            catch (Exception exc)
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Disconnects the shared connection once; the disposedValue flag makes repeated calls do
        /// nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this.sqlServer != null && this.sqlServer.ConnectionContext != null)
                    {
                        this.sqlServer.ConnectionContext.Disconnect();
                    }
                }

                this.disposedValue = true;
            }
        }

        private bool disposedValue;
        /// <summary>
        /// There is no finalizer, so this is the only path into Dispose(bool), always with
        /// disposing set to true.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion eForms
    }
}
