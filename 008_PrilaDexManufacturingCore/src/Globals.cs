/*
 * Shared static helpers for the manufacturing core. They read typed system settings from
 * mf.ProductionSysSettings, falling back to a built-in table when a setting has no row. They take
 * and release per-record edit locks stored as ProductionSysDataLock objects through an XPO
 * session. They also keep rows in MF.ProductionSysUserLock that tie a user, worker, host and
 * process to a module and to a helper integration process. BISession must be assigned first,
 * because the settings reader, the registry-key choice and the session-based lock methods all read
 * it. The static LockKey and RecordLock fields are scratch state shared by every lock call, and
 * the user-lock methods update IntegrationService.AppSysLockId, HMIProcessId and LastResponding,
 * which SysUserLockCheck later reads back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using Microsoft.CSharp.RuntimeBinder;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Manufacturing.Common;
using static PrilaDex.Manufacturing.Common.GlobalIntegration;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Integration;
using PrilaDex.Manufacturing.Integration.Utils;
using PrilaDex.Manufacturing.Module;
using PrilaDex.Tools;
using Symfonia.Common.DAL;
using Symfonia.Common.Subjects;


namespace PrilaDex.Manufacturing.Core
{
    public static class Globals
    {
        /// <summary>
        /// Cleared at the start of both Lock overloads and of UnLock, and filled only when a lock
        /// is held by another workstation or user, so callers read it right after a false result
        /// from Lock.
        /// </summary>
        public static string ErrorMessage = "";
        /// <summary>
        /// Composite lookup key (ObjectName, KeyValue) reused by every lock lookup. Each call
        /// overwrites both fields before querying, so concurrent callers share and can overwrite
        /// it.
        /// </summary>
        public static ProductionSysDataLock.SysLocksKeyStruct LockKey;
        /// <summary>
        /// Holds the found or newly created lock object only while Lock or CheckLockExists runs.
        /// Those methods set it back to null at the end of a normal pass.
        /// </summary>
        public static ProductionSysDataLock RecordLock;
        private static SessionData _biSession;

        public static string HostID()
        {
            return string.Format("{0}\\{1}\\{2}", Process.GetCurrentProcess().Id, Dns.GetHostName(), Environment.UserName);
        }

        /// <summary>
        /// The setter reads value.UserInfo, so a null session cannot be assigned. When the new
        /// session has user info, LockKey is replaced with a fresh empty key struct.
        /// </summary>
        public static SessionData BISession
        {
            get => _biSession;
            set
            {
                _biSession = value;
                if (_biSession.UserInfo != null)
                {
                    LockKey = new ProductionSysDataLock.SysLocksKeyStruct();
                }
            }
        }

        // PZF - Defaul registry key
        public const string ProgramRegistryKeyPZF = "Software\\Sage\\PZF\\2020";

        // PRP - Default registry key
        public const string ProgramRegistryKeyPRP = "Software\\Sage\\PRP\\2020";

        public const string LicenceID = "MF";
        public const string LayoutVersion = "2020.5";

        /// <summary>
        /// Fallback values used only when the settings table has no row for a SettingID. Each tuple
        /// is (raw value, type name), and the type names are the ones handled by the switch in
        /// GetSystemParameters.
        /// </summary>
        private static Dictionary<string, Tuple<string, string>> _defaultValueSettings =
            new Dictionary<string, Tuple<string, string>>()
            {
                {"MANUFACTURE_QTYBOMPRECISION", new Tuple<string, string>("4","STRING")},
                {"MANUFACTURE_DOCTOBUFOR", new Tuple<string, string>("","STRING")},
                {"MANUFACTURE_INCOMECORRECTIONTOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_INCOMETOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_ISSUECORRECTIONTOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_ISSUETOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_TRANSFERTOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_TRASHCORRECTIONTOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
                {"MANUFACTURE_TRASHTOBUFOR", new Tuple<string, string>("0","BOOLEAN")},
            };

        /// <summary>
        /// Opens its own connection from BISession.DBSAConnection and returns the setting as a
        /// boxed value converted by its Type column. If there is no row, the fallback table is
        /// used. If there is no fallback entry either, the method ends in the SystemException at
        /// the bottom. A row with a NULL value yields a per-type sentinel instead of a converted
        /// value.
        /// </summary>
        public static object GetSystemParameters(string code)
        {
            // "top 1" returns at most one row, so the loop further down returns on its first pass.
            const string sqlCommand = "select top 1 * from mf.ProductionSysSettings where SettingID=@SettingID";
            string sqlSettings = sqlCommand;

            using (SqlConnection sysConn = new SqlConnection(SqlConnectionToConnectionString(BISession.DBSAConnection)))
            {
                sysConn.Open();

                DataTable settingTable = new DataTable();
                using (SqlDataAdapter daSettings = new SqlDataAdapter())
                {
                    daSettings.SelectCommand = new SqlCommand(sqlSettings, sysConn);
                    // A null code is sent as DBNull. The equality test then matches no row, and
                    // because the fallback table has no null key, the call ends in the exception.
                    daSettings.SelectCommand.Parameters.AddWithValue("@SettingID", (object)code ?? DBNull.Value);
                    daSettings.Fill(settingTable);
                }

                if (settingTable.Rows.Count == 0)
                {
                    // Brak ustawienia w bazie danych: 
                    // Szukamy ustawienia na liście _defaultValueSettings
                    // Jeśli znajdziemy to wykorzystujemy tą wartość z braku wartości w bazie
                    // Jeśli nie - wyrzucamy standardowy Expection

                    Tuple<string, string> defaultValue = _defaultValueSettings.FirstOrDefault(x => x.Key == code).Value;
                    // FirstOrDefault on a missing key returns a default pair whose Value is null,
                    // so unknown codes skip this block. Example: MANUFACTURE_QTYBOMPRECISION with
                    // no row returns the string "4", because its fallback type is STRING, not
                    // INTEGER.
                    if (defaultValue != null)
                    {
                        // The type name is upper-cased and trimmed, so " boolean " still matches.
                        // For BOOLEAN, only "1" gives true, and any other text, such as "true",
                        // gives false.
                        switch (defaultValue.Item2.ToUpper().Trim())
                        {
                            case "BOOLEAN":
                                return Convert.ToString(defaultValue.Item1) == "1" ? true : false;
                            case "STRING":
                                return Convert.ToString(defaultValue.Item1);
                            case "INTEGER":
                                return Convert.ToInt32(defaultValue.Item1);
                            case "DATE":
                                return Convert.ToDateTime(defaultValue.Item1);
                            case "NUMERIC":
                                return Convert.ToDecimal(defaultValue.Item1);
                            default:
                                return defaultValue.Item1;
                        }
                    }
                }

                foreach (DataRow sysRecord in settingTable.Rows)
                {
                    // A NULL SettingValue gives false for BOOLEAN and -1 for INTEGER and NUMERIC,
                    // both boxed as int. Every other type, including STRING and DATE, gives null,
                    // so callers must handle -1 and null.
                    if (sysRecord["SettingValue"] == DBNull.Value)
                    {
                        switch (Convert.ToString(sysRecord["Type"]).ToUpper().Trim())
                        {
                            case "BOOLEAN":
                                return false;
                            case "INTEGER":
                                return -1;
                            case "NUMERIC":
                                return -1;
                            default:
                                return null;
                        }
                    }

                    // The same conversions as the fallback path, applied to the stored value. An
                    // unrecognised Type returns the raw column value unconverted.
                    switch (Convert.ToString(sysRecord["Type"]).ToUpper().Trim())
                    {
                        case "BOOLEAN":
                            return Convert.ToString(sysRecord["SettingValue"]) == "1" ? true : false;
                        case "STRING":
                            return Convert.ToString(sysRecord["SettingValue"]);
                        case "INTEGER":
                            return Convert.ToInt32(sysRecord["SettingValue"]);
                        case "DATE":
                            return Convert.ToDateTime(sysRecord["SettingValue"]);
                        case "NUMERIC":
                            return Convert.ToDecimal(sysRecord["SettingValue"]);
                        default:
                            return sysRecord["SettingValue"];
                    }
                }

                // Reached only when the table had no row and the code is not in the fallback
                // table.
                throw new SystemException("Błąd odczytu ustawień: " + code);
            }
        }

        /// <summary>
        /// Uses the PZF registry key when BISession.Forte is true and the PRP key otherwise.
        /// </summary>
        public static string GetProgramRegistryKey()
        {
            if (BISession.Forte)
                return ProgramRegistryKeyPZF;
            else
                return ProgramRegistryKeyPRP;
        }

        #region Lock

        // Logika zapobiegająca różnym komputerom na blokowanie tego samego rekordu 
        // Funkcja zawiera dodatkowy argument informacyjny KeyValue 
        /// <summary>
        /// Helper method to trigger a lock to edit mode
        /// </summary>
        /// <param name="objectname"></param>
        /// <param name="keyvalue"></param>
        /// <returns></returns>
        public static bool Lock(string objectname, string keyvalue)
        {
            // Returns true when the lock record for (objectname, keyvalue) is created by this call
            // or already belongs to this HostID and current user. It returns false when another
            // workstation or user owns the record, which also fills ErrorMessage, or when any
            // exception occurs. Exceptions are swallowed, leaving ErrorMessage empty. The result
            // is carried in lockExists; res only serves the early exit when there is no session.
            bool res = false;
            if (BISession == null)
                return res;

            var lockExists = false;

            Globals.ErrorMessage = "";
            try
            {
                // The key fields must be set before the lookup. The third GetObjectByKey argument
                // makes XPO read from the database instead of its cache, so a lock committed from
                // another machine in the meantime is seen.
                LockKey.ObjectName = objectname;
                LockKey.KeyValue = keyvalue;
                RecordLock =
                    (ProductionSysDataLock) (BISession.DBSystemSession.GetObjectByKey(typeof(ProductionSysDataLock),
                        LockKey, true));

                // No record exists, so a new one is created and committed at once, making it
                // visible to other sessions. If the commit throws, the catch makes the call return
                // false.
                if (RecordLock == null)
                {
                    RecordLock = new ProductionSysDataLock(BISession.DBSystemSession);
                    RecordLock.WorkstationID = HostID();
                    RecordLock.UserID = BISession.UserInfo.CurrentUserData.UserID;
                    RecordLock.SysLocksKey.ObjectName = objectname;
                    RecordLock.SysLocksKey.KeyValue = keyvalue;
                    BISession.DBSystemSession.CommitChanges();
                    lockExists = true;
                }
                else
                {
                    // Both the workstation string and the user must match; the non-short-circuit &
                    // evaluates both comparisons. The same user in a second process is refused,
                    // because HostID includes the process Id.
                    if (RecordLock.WorkstationID == HostID() & RecordLock.UserID == BISession.UserInfo.CurrentUserData.UserID) // Sprawdzenie identyfikatora użytkownika
                    {
                        lockExists = true;
                    }
                    else
                    {
                        // The message shows the stored user ID and workstation string of the
                        // current owner.
                        Globals.ErrorMessage = string.Format("Nie można edytować danych.{0}Dane zablokowane przez użytkownika '{1}' {0}na komputerze '{2}'", Environment.NewLine, RecordLock.UserID, RecordLock.WorkstationID);
                    }
                }

                // Drops the reference so the static field does not keep the lock object alive
                // after the call.
                RecordLock = null;
            }
            catch
            {
            }

            return lockExists;
        }

        /// <summary>
        /// Helper method to trigger a lock to edit mode
        /// </summary>
        /// <param name="session"></param>
        /// <param name="userid"></param>
        /// <param name="objectname"></param>
        /// <param name="keyvalue"></param>
        /// <returns></returns>
        public static bool Lock(UnitOfWork session, int userid, string objectname, string keyvalue)
        {
            // Same flow as the overload above, but it uses the given UnitOfWork and user id
            // instead of BISession, and commits on that session. It returns false without touching
            // ErrorMessage when session is null.
            bool res = false;
            if (session == null)
                return res;

            ErrorMessage = "";
            try
            {
                LockKey.ObjectName = objectname;
                LockKey.KeyValue = keyvalue;
                RecordLock =
                    (ProductionSysDataLock) (session.GetObjectByKey(typeof(ProductionSysDataLock), LockKey, true));
                if (RecordLock == null)
                {
                    RecordLock = new ProductionSysDataLock(session);
                    RecordLock.WorkstationID = HostID();
                    RecordLock.UserID = userid;
                    RecordLock.SysLocksKey.ObjectName = objectname;
                    RecordLock.SysLocksKey.KeyValue = keyvalue;
                    session.CommitChanges();
                    res = true;
                }
                else
                {
                    if (RecordLock.WorkstationID == HostID() & RecordLock.UserID == userid)
                    {
                        res = true;
                    }
                    else
                    {
                        ErrorMessage = string.Format(
                            "Nie można edytować danych.{0}Dane zablokowane przez użytkownika '{1}' {0}na komputerze '{2}'",
                            Environment.NewLine, RecordLock.UserID, RecordLock.WorkstationID);
                    }
                }

                RecordLock = null;
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Reports whether any lock record exists for the key, whoever owns it. Unlike Lock, it has
        /// no try/catch, so lookup errors reach the caller. A call with a single argument binds to
        /// the one-parameter overload below, so keyvalue must be passed to reach this one.
        /// </summary>
        public static bool CheckLockExists(string objectname = null, string keyvalue = null)
        {
            bool res = false;
            if (BISession == null)
                return false;

            LockKey.ObjectName = objectname;
            LockKey.KeyValue = keyvalue;
            RecordLock =
                (ProductionSysDataLock) (BISession.DBSystemSession.GetObjectByKey(typeof(ProductionSysDataLock),
                    LockKey, true));

            if (RecordLock == null)
            {
                res = false;
            }
            else
            {
                res = true;
            }

            RecordLock = null;
            return res;
        }

        /// <summary>
        /// Asks SystemService.CheckObjectLockExists about the object name within the module's
        /// DBSchema.
        /// </summary>
        public static bool CheckLockExists(string objectname = null)
        {
            return PrilaDex.Manufacturing.Core.Services.SystemService.CheckObjectLockExists(Module.Defs.DBSchema, objectname);
        }

        /// <summary>
        /// Passes the object name and withoutkeyvalue on to SystemService.CheckObjectLockExists
        /// together with the module's DBSchema.
        /// </summary>
        public static bool CheckLockExistsWithOutKeyValue(string objectname = null, string withoutkeyvalue = null)
        {
            return PrilaDex.Manufacturing.Core.Services.SystemService.CheckObjectLockExists(Module.Defs.DBSchema, objectname, withoutkeyvalue);
        }

        /// <summary>
        /// Deletes every lock row owned by this HostID and the current user, narrowed by objectname
        /// and by keyvalue when they are non-null. With both null, it releases all locks held by
        /// this process. It returns false only when there is no session. It has no catch, so delete
        /// or commit errors reach the caller.
        /// </summary>
        public static bool UnLock(string objectname = null, string keyvalue = null)
        {
            bool res = false;
            if (BISession == null)
                return res;

            string strFilter = null;

            ErrorMessage = "";
            List<object> filterParameters = new List<object> { HostID(), BISession.UserInfo.CurrentUserData.UserID };
            strFilter = "WorkstationID=? AND UserID = ? ";

            // The positional "?" markers are bound in the order the values are added. Example:
            // with objectname only, the filter becomes "WorkstationID=? AND UserID = ?  AND
            // SysLocksKey.ObjectName=? " with values [HostID(), userId, objectname].
            if (objectname != null)
            {
                strFilter = string.Format("{0} AND SysLocksKey.ObjectName=? ", strFilter);
                filterParameters.Add(objectname);
            }

            if (keyvalue != null)
            {
                strFilter = string.Format("{0} AND SysLocksKey.KeyValue=? ", strFilter);
                filterParameters.Add(keyvalue);
            }

            CriteriaOperator opr = CriteriaOperator.Parse(strFilter, filterParameters.ToArray());
            // The collection loads the matching locks, Delete marks them, and CommitChanges writes
            // the deletions. Zero matches still returns true.
            using (XPCollection<ProductionSysDataLock> opc =
                new XPCollection<ProductionSysDataLock>(BISession.DBSystemSession, opr))
            {
                (BISession.DBSystemSession).Delete(opc);
                BISession.DBSystemSession.CommitChanges();
                return true;
            }
        }

        /// <summary>
        /// Returns text describing every user-lock row for the same worker and module whose row ID
        /// differs from appProcessID, which is compared with the lock row ID, not a process id. Row
        /// messages are joined with no separator. The result is an empty string when there are no
        /// rows, when connection is null, or on any error.
        /// </summary>
        public static string SysUserLockValidate(SqlConnection connection, int appProcessID, string moduleCode, int userID, int? workerID)
        {
            string ret = "";
            if (connection == null)
                return ret;

            try
            {
                const string sqlValidate = @"SELECT 'Użytkownik: ' + (ISNULL(LoginName, '<brak>') + ', Pracownik: ' + ISNULL(Code, '<brak>') + ', Stanowisko: ' + ISNULL(HostID, '<brak>') + ', Data logowania: ' + ISNULL(Convert(nvarchar, DateCreated, 120), '<brak>')) as [Message]
  FROM [MF].[ProductionSysUserLock] left join
  SSCommon.STUsers ON STUsers.Id = ProductionSysUserLock.UserID left join
  MF.ProductionWorker ON ProductionWorker.ID = ProductionSysUserLock.WorkerID WHERE [WorkerID] = @WorkerID AND [ModuleCode] = @ModeuleCode AND [ProductionSysUserLock].ID <> @AppProcessID";
                // The parameter is replaced by a new connection built from the given one's
                // settings, so the caller's connection is neither opened nor disposed here. The
                // using disposes only the new one.
                using (connection = new SqlConnection(SqlConnectionToConnectionString(connection)))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    DataTable dtResult = new DataTable();

                    using (SqlDataAdapter daValidate = new SqlDataAdapter())
                    {
                        daValidate.SelectCommand = new SqlCommand(sqlValidate, connection);
                        // Each parameter is added and then given its real value on the next line,
                        // which replaces the value passed to AddWithValue.
                        daValidate.SelectCommand.Parameters.AddWithValue("@AppProcessID", SqlDbType.Int);
                        daValidate.SelectCommand.Parameters["@AppProcessID"].Value = appProcessID;
                        daValidate.SelectCommand.Parameters.AddWithValue("@WorkerID", SqlDbType.Int);
                        // A null worker is sent as DBNull.
                        daValidate.SelectCommand.Parameters["@WorkerID"].Value = (object)workerID ?? DBNull.Value;
                        daValidate.SelectCommand.Parameters.AddWithValue("@ModeuleCode", SqlDbType.NVarChar);
                        daValidate.SelectCommand.Parameters["@ModeuleCode"].Value = moduleCode;

                        daValidate.Fill(dtResult);
                    }

                    foreach (DataRow currentRow in dtResult.Rows)
                    {
                        ret += currentRow["Message"].ToString();
                    }
                }
            }
            catch
            {

            }

            return ret;
        }

        /// <summary>
        /// The flag exception becomes the return value, and true means a helper integration process
        /// is reachable. Phase one pings the running helper and, if its ProcessId equals the
        /// recorded HMIProcessId, refreshes the user-lock row. Phase two runs only if phase one did
        /// not succeed. It starts a new helper through RunHMF after killing the recorded one when
        /// possible, and writes the new HMIProcessId to the row. Errors in phase two reset
        /// AppSysLockId and HMIProcessId to 0 and return false.
        /// </summary>
        public static async Task<bool> SysUserLockCheck(SqlConnection connection, string moduleCode, int userID, int? workerID, bool hmfVisibility)
        {
            var exception = false;

            var _ProcessId = 0;
            try
            {
                if (IntegrationService.GetXFactory() is Integration.Utils.Result.Success)
                {
                    // The API object is dynamic, so Ping and ProcessId are bound at run time. If
                    // either is missing or fails, an exception is thrown and caught below, which
                    // sets _ProcessId to 0.
                    dynamic apiXFactory = IntegrationService.GetApiXFactory();
                    apiXFactory.Ping();

                    try
                    {
                        _ProcessId = Convert.ToInt32(apiXFactory.ProcessId);
                        // A null or zero HMIProcessId never matches, so an answer from an
                        // unrecorded process does not count as alive.
                        if (_ProcessId != 0 && _ProcessId == IntegrationService.HMIProcessId)
                        {
                            // Proces wciąż jeszcze żyje i odpowiada
                            SysUserLockUpdate(connection, userID, IntegrationService.AppSysLockId, workerID,
                                IntegrationService.HMIProcessId);
                            exception = true;
                        }
                    }
                    catch
                    {
                        _ProcessId = 0;
                        exception = false;
                    }
                }
                else
                {
                    _ProcessId = 0;
                    exception = false;
                }
            }
            catch
            {
                _ProcessId = 0;
                exception = false;
            }

            // Proces API nie odpowiada
            try
            {
                if (!exception)
                {
                    // Restarts when LastResponding is more than 5 minutes old or no process id was
                    // read. Example: last response 10:00, now 10:06 → restart. If a different
                    // process id was read and the last response was 2 minutes ago, nothing happens
                    // and the result is false.
                    if (DateTime.Now - IntegrationService.LastResponding >
                        new TimeSpan(0, 5, 0) || _ProcessId == 0)
                        // Brak odpowiedzi przez 5 minut lub _processId nie istnieje (wyczyszczone)
                    {
                        // Kills the old helper only when both a lock row id and a prior helper
                        // process id are recorded.
                        if (IntegrationService.AppSysLockId != 0 && IntegrationService.HMIProcessId.HasValue && IntegrationService.HMIProcessId != 0)
                        {
                            // Ponowne użycie AppSysLockId/IntegrationService.HMIProcessId
                            // Sprawdź czy poprzednio uruchomiony proces jeszcze nie chodzi, spróbuj go zamknąć
                            var killResult = IntegrationService.KillHMF(IntegrationService.HMIProcessId);
                            // The row's process id is cleared only when the kill succeeded. RunHMF
                            // runs either way.
                            if (killResult)
                            {
                                IntegrationService.HMIProcessId = 0;
                                SysUserLockUpdate(connection, userID, IntegrationService.AppSysLockId, workerID,
                                    0); // HMIProcessId = 0 - brak przypisania do procesu
                            }
                        }

                        // showMessage is false, so no dialogs appear during this automatic check.
                        exception = await RunHMF(connection, hmfVisibility, false);

                        // The row is written a second time only if HMIProcessId is nonzero after
                        // RunHMF.
                        if (exception && IntegrationService.HMIProcessId != 0)
                        {
                            SysUserLockUpdate(connection, userID, IntegrationService.AppSysLockId, workerID,
                                IntegrationService.HMIProcessId); // Powtórne zapisanie do bazy danych po wykonaniu RunHMF
                        }
                    }
                }
            }
            catch
            {
                exception = false;
                IntegrationService.AppSysLockId = 0;
                IntegrationService.HMIProcessId = 0;
            }

            return exception;
        }

        /// <summary>
        /// Reads the server and database name from the passed connection, then on a task
        /// initialises the integration and opens that company database. A failed initialisation
        /// only shows a warning, when allowed, and OpenFirm still runs. The method returns false
        /// only when OpenFirm's result is an Error, and true for any other result.
        /// </summary>
        public static async Task<bool> RunHMF(SqlConnection connection, bool hmfVisibility, bool showMessage)
        {
            object integrationResult = null;

            // Only DataSource and InitialCatalog are taken from the public connection string.
            SqlConnectionStringBuilder strBuilder = new SqlConnectionStringBuilder(connection.ConnectionString);

            var result = await Task.Factory.StartNew(() =>
            {
                integrationResult = IntegrationService.InitalizeHMF(hmfVisibility);
                if (integrationResult is Integration.Utils.Result.Error)
                {
                    if (showMessage)
                    {
                        XtraMessageBox.Show(
                            "Proszę uruchomić aplikację: Symfonia Handel z uprawnieniami administratora.", "Integracja",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                integrationResult = IntegrationService.OpenFirm(strBuilder.DataSource, strBuilder.InitialCatalog, "<service-user>", "<service-password>");

                return integrationResult;
            }).ConfigureAwait(true);

            // The dialog shows the exception's stack trace, or nothing when the Error has no
            // exception.
            if (result is Integration.Utils.Result.Error)
            {
                string msg = "";
                if ((result as Integration.Utils.Result.Error).Exception != null)
                {
                    msg = (result as Integration.Utils.Result.Error).Exception.StackTrace;
                }

                if (showMessage)
                {
                    XtraMessageBox.Show("Błąd podczas uruchamiania sesji OLE Autmation:\n " + msg, "Integracja",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Inserts a user-lock row and returns its new ID, read through OUTPUT Inserted.ID and
        /// ExecuteScalar. The same ID is stored in IntegrationService.AppSysLockId. HostID here is
        /// the bare DNS host name, not the HostID() string. On any error AppSysLockId is reset to 0
        /// and 0 is returned. A null connection returns 0 without touching AppSysLockId.
        /// </summary>
        public static int SysUserLock(SqlConnection connection, string moduleCode, int userID, int processID, int? hmiProcessID = null, int? workerID = null)
        {
            var sysLockID = 0;
            if (connection == null)
                return sysLockID;

            try
            {
                const string sqlInsert = @"INSERT INTO [MF].[ProductionSysUserLock]
           ([UserID]
           ,[HostID]
           ,[WorkerID]
           ,[ProcessID]
           ,[HMIProcessID]
           ,[DateCreated]
           ,[LastResponding]
           ,[ModuleCode])
            OUTPUT Inserted.ID
     VALUES
           (@UserID
           ,@HostID
           ,@WorkerID
           ,@ProcessID
           ,@HMIProcessID
           ,@DateTime
           ,@DateTime
           ,@ModuleCode)";

                using (connection = new SqlConnection(SqlConnectionToConnectionString(connection)))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (SqlCommand cmdInsert = new SqlCommand(sqlInsert, connection))
                    {
                        cmdInsert.Parameters.AddWithValue("@UserID", SqlDbType.Int);
                        cmdInsert.Parameters["@UserID"].Value = userID;
                        cmdInsert.Parameters.AddWithValue("@HostID", SqlDbType.NVarChar);
                        cmdInsert.Parameters["@HostID"].Value = Dns.GetHostName();
                        cmdInsert.Parameters.AddWithValue("@ProcessID", SqlDbType.Int);
                        cmdInsert.Parameters["@ProcessID"].Value = processID;
                        cmdInsert.Parameters.AddWithValue("@HMIProcessID", SqlDbType.Int);
                        cmdInsert.Parameters["@HMIProcessID"].Value = (object)hmiProcessID ?? DBNull.Value;
                        cmdInsert.Parameters.AddWithValue("@WorkerID", SqlDbType.Int);
                        cmdInsert.Parameters["@WorkerID"].Value = (object)workerID ?? DBNull.Value;
                        cmdInsert.Parameters.AddWithValue("@DateTime", SqlDbType.DateTime);
                        // One @DateTime value feeds both DateCreated and LastResponding, so a new
                        // row starts with both equal.
                        cmdInsert.Parameters["@DateTime"].Value = DateTime.Now;
                        cmdInsert.Parameters.AddWithValue("@ModuleCode", SqlDbType.NVarChar);
                        cmdInsert.Parameters["@ModuleCode"].Value = moduleCode;

                        object executeResult = cmdInsert.ExecuteScalar();
                        IntegrationService.AppSysLockId = sysLockID = Convert.ToInt32(executeResult);
                    }
                }
            }
            catch
            {
                IntegrationService.AppSysLockId = 0;
            }

            return sysLockID;
        }

        /// <summary>
        /// Deletes the user-lock row with the given ID and returns true once the command runs, even
        /// if no row matched. It returns false for a null connection or on any error.
        /// </summary>
        public static bool SysUserUnLock(SqlConnection connection, int appSysLockID)
        {
            bool ret = false;
            if (connection == null)
                return false;

            try
            {
                string sqlInsert = $@"DELETE FROM [MF].[ProductionSysUserLock] WHERE ID = {appSysLockID}";
                using (connection = new SqlConnection(SqlConnectionToConnectionString(connection)))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (SqlCommand cmdInsert = new SqlCommand(sqlInsert, connection))
                    {
                        cmdInsert.ExecuteNonQuery();
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Heartbeat update of one user-lock row: user, worker, helper process id and
        /// LastResponding. The affected row count is not checked, so an ID with no row still
        /// returns true. It returns false for a null connection or on any error.
        /// </summary>
        public static bool SysUserLockUpdate(SqlConnection connection, int userID, int appSysLockID, int? workerID, int? hmiProcessID)
        {
            bool ret = false;
            if (connection == null)
                return ret;

            try
            {
                DateTime lastResponding = DateTime.Now;
                string sqlUpdate = $@"UPDATE [MF].[ProductionSysUserLock]
   SET [UserID] = @UserID
      ,[WorkerID] = @WorkerID
      ,[HMIProcessID] = @HMIProcessID
      ,[LastResponding] = @LastResponding
   WHERE ID = {appSysLockID}";

                using (connection = new SqlConnection(SqlConnectionToConnectionString(connection)))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (SqlCommand cmdUpdate = new SqlCommand(sqlUpdate, connection))
                    {
                        cmdUpdate.Parameters.AddWithValue("@UserID", SqlDbType.Int);
                        cmdUpdate.Parameters["@UserID"].Value = userID;
                        cmdUpdate.Parameters.AddWithValue("@WorkerID", SqlDbType.Int);
                        cmdUpdate.Parameters["@WorkerID"].Value = (object)workerID ?? DBNull.Value;
                        cmdUpdate.Parameters.AddWithValue("@HMIProcessID", SqlDbType.Int);
                        cmdUpdate.Parameters["@HMIProcessID"].Value = (object)hmiProcessID ?? DBNull.Value;
                        cmdUpdate.Parameters.AddWithValue("@LastResponding", SqlDbType.DateTime);
                        cmdUpdate.Parameters["@LastResponding"].Value = lastResponding;

                        cmdUpdate.ExecuteNonQuery();

                        // Copied only after the update ran, so SysUserLockCheck's 5-minute test
                        // measures from the last written heartbeat.
                        IntegrationService.LastResponding = lastResponding;
                        ret = true;
                    }
                }
            }
            catch
            {
                // Brak logów 
            }

            return ret;
        }

        /// <summary>
        /// Runs on a background task and cleans user-lock rows on this host whose ProcessID is not
        /// the current app's. A row is deleted at once when neither of its processes is running.
        /// Rows refreshed in the last 10 minutes are kept. Older rows get their local processes
        /// killed, and the row is deleted if neither process is found afterwards. Errors inside a
        /// row are swallowed and the loop moves on. A failure to open the connection faults the
        /// returned task.
        /// </summary>
        public static async Task KillAllUnUseProcess()
        {
            await Task.Run(() =>
            {
                if (String.IsNullOrEmpty(ConnectionStringSupplier.SAConnectionString))
                {
                    return;
                }

                using (SqlConnection connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }
                    try
                    {
                        var hostID = Dns.GetHostName();

                        const string sqlSelect =
                            @"SELECT * FROM [MF].[ProductionSysUserLock] WHERE HostID = @HostID AND ProcessID <> @ProcessID";
                        DataTable dtRecords = new DataTable();
                        using (SqlDataAdapter daRecords = new SqlDataAdapter())
                        {
                            daRecords.SelectCommand = new SqlCommand(sqlSelect, connection);
                            daRecords.SelectCommand.Parameters.AddWithValue("@HostID", SqlDbType.NVarChar);
                            daRecords.SelectCommand.Parameters["@HostID"].Value = hostID;
                            daRecords.SelectCommand.Parameters.AddWithValue("@ProcessID", SqlDbType.Int);
                            daRecords.SelectCommand.Parameters["@ProcessID"].Value =
                                IntegrationService.AppProcess.Id;

                            daRecords.Fill(dtRecords);
                        }

                        foreach (DataRow row in dtRecords.Rows)
                        {
                            try
                            {
                                Process appProcess = null;
                                Process hmiProcess = null;

                                // The process list is checked before GetProcessById, which throws
                                // for ids that are not running. It is re-read for each row.
                                var allProcesses = Process.GetProcesses();
                                try
                                {
                                    var processID = 0;
                                    // A NULL column turns into an empty string, TryParse leaves 0,
                                    // and the process is treated as absent.
                                    int.TryParse(row["ProcessID"].ToString(), out processID);
                                    if (processID > 0 &&
                                        allProcesses.FirstOrDefault(x => x.Id == processID) != null)
                                    {
                                        appProcess = Process.GetProcessById(processID);
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    var hmiProcessID = 0;
                                    int.TryParse(row["HMIProcessID"].ToString(), out hmiProcessID);
                                    if (hmiProcessID > 0 &&
                                        allProcesses.FirstOrDefault(x => x.Id == hmiProcessID) != null)
                                    {
                                        hmiProcess = Process.GetProcessById(hmiProcessID);
                                    }
                                }
                                catch
                                {
                                }

                                // Usuwanie wpisów dla procesów, które mają zamknięte procesy w systemie
                                if (appProcess == null && hmiProcess == null)
                                {
                                    string sqlDelete =
                                        $@"DELETE FROM [MF].[ProductionSysUserLock] WHERE ID = {(int) row["ID"]}";
                                    using (SqlCommand cmdDelete = new SqlCommand(sqlDelete, connection))
                                    {
                                        cmdDelete.ExecuteNonQuery();
                                    }

                                    continue;
                                }

                                var lastResponding = DateTime.Now;
                                var dateTimes = DateTime.Now;
                                // On a parse failure, TryParse sets dateTimes to
                                // DateTime.MinValue, so the age is huge and the row goes on to the
                                // kill step.
                                DateTime.TryParse(row["LastResponding"].ToString(), out dateTimes);
                                var ts = DateTime.Now - dateTimes;
                                // Example: last response 8 minutes ago → kept; 12 minutes ago →
                                // kill step.
                                if (ts.TotalMinutes < 10)
                                {
                                    continue;
                                }

                                // Usuwanie wpisów, które są nieaktualne od ponad 10 minut - zabicie procesów
                                try
                                {
                                    // Only processes on this machine are killed; a MachineName of
                                    // "." means local. WaitForExit has no timeout, so the task
                                    // waits until the process ends.
                                    if (appProcess != null && appProcess.Id != 0 &&
                                        (appProcess.MachineName == hostID || appProcess.MachineName == "."))
                                    {
                                        appProcess.Kill();
                                        appProcess.WaitForExit();
                                    }
                                }
                                catch
                                {
                                }

                                try
                                {
                                    if (hmiProcess != null && hmiProcess.Id != 0 &&
                                        (hmiProcess.MachineName == hostID || hmiProcess.MachineName == "."))
                                    {
                                        hmiProcess.Kill();
                                        hmiProcess.WaitForExit();
                                    }
                                }
                                catch
                                {
                                }

                                // Czy proces aplikacji nie żyje?
                                var appClosed = false;
                                // The row's ModuleCode is used as a process name. The app counts
                                // as closed unless a process with that name and the same Id still
                                // runs.
                                var procs = Process.GetProcessesByName(row["ModuleCode"].ToString());
                                if (procs.Length > 0)
                                {
                                    if (appProcess != null && appProcess.Id != 0)
                                    {
                                        var app = procs.Where(x => x.Id == appProcess.Id).FirstOrDefault();
                                        if (app == null)
                                            appClosed = true;
                                    }
                                    else
                                    {
                                        appClosed = true;
                                    }
                                }
                                else
                                {
                                    appClosed = true;
                                }

                                // Czy proces hmi API nie żyje ?
                                var hmiClosed = false;
                                // Same test for the helper process, looked up by the name
                                // "AMHMSQL".
                                var hmfprocs = Process.GetProcessesByName("AMHMSQL");
                                if (hmfprocs.Length > 0)
                                {
                                    if (hmiProcess != null && hmiProcess.Id != 0)
                                    {
                                        var hmf = hmfprocs.Where(x => x.Id == hmiProcess.Id).FirstOrDefault();
                                        if (hmf == null)
                                            hmiClosed = true;
                                    }
                                    else
                                    {
                                        hmiClosed = true;
                                    }
                                }
                                else
                                {
                                    hmiClosed = true;
                                }

                                // Nie istnieją oba procesy
                                if (appClosed && hmiClosed) // Nie istniejący proces
                                {
                                    string sqlDelete =
                                        $@"DELETE FROM [MF].[ProductionSysUserLock] WHERE ID = {(int) row["ID"]}";
                                    using (SqlCommand cmdDelete = new SqlCommand(sqlDelete, connection))
                                    {
                                        cmdDelete.ExecuteNonQuery();
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Deletes every user-lock row with the given ProcessID, which can be more than one. It
        /// returns true once the command runs, and false for a null connection or on any error.
        /// </summary>
        public static bool SysUserLockDeleteByProcessID(SqlConnection connection, int proccessId)
        {
            bool ret = false;
            if (connection == null)
                return false;

            try
            {
                string sqlInsert = $@"DELETE FROM [MF].[ProductionSysUserLock] WHERE ProcessID = {proccessId}";
                using (connection = new SqlConnection(SqlConnectionToConnectionString(connection)))
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (SqlCommand cmdInsert = new SqlCommand(sqlInsert, connection))
                    {
                        cmdInsert.ExecuteNonQuery();
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Returns BISession typed as object.
        /// </summary>
        public static object GetSessionConfig()
        {
            return BISession;
        }

        /// <summary>
        /// Returns the boolean setting named by def only when the stored MANUFACTURE_DOCTOBUFOR
        /// value, decrypted with StringCipher, equals the current company's NIP. Otherwise it
        /// returns false, including when that setting or the company is null. Example: if the check
        /// passes and def is MANUFACTURE_ISSUETOBUFOR with no row, the fallback "0" gives false.
        /// </summary>
        public static bool CanDocBuffor(string def)
        {
            var tmp = GetSystemParameters(Module.Defs.SETTINGS_MANUFACTURE_DOCTOBUFOR);
            if (tmp == null)
                return false;

            var company = CommonDataService.Company;
            if (company == null)
                return false;

            var valid1 = StringCipher.DecryptString(tmp.ToString(), "<cipher-password>") == company.NIP;

            if (valid1)
                return Convert.ToBoolean(GetSystemParameters(def));
            else
                return false;
        }

        /// <summary>
        /// Rebuilds a connection string from an existing connection by reading its non-public
        /// ConnectionOptions through reflection and calling UsersConnectionString. Passing false
        /// asks for the string without hiding the password, which the public ConnectionString
        /// property can leave out once a connection has been opened. The returned string is used to
        /// open a fresh connection in each database helper above.
        /// </summary>
        public static string SqlConnectionToConnectionString(SqlConnection conn)
        {
            PropertyInfo connectionOptionsProperty = conn.GetType().GetProperty("ConnectionOptions",
                BindingFlags.NonPublic | BindingFlags.Instance);
            var connectionOptions = connectionOptionsProperty.GetValue(conn, null);
            var connectionStringProperty = connectionOptions.GetType().GetMethod("UsersConnectionString");
            object val = connectionStringProperty.Invoke(connectionOptions, new object[] {false});

            var connString = val as string;

            return connString;
        }
    }
}
