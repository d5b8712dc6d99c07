/*
 * Named SQL Server application locks are taken with sp_getapplock using the Session owner. A
 * session lock lasts only as long as its connection, so each held lock keeps its own open
 * connection in _held until UnLockResource releases the lock and disposes that connection. Both
 * methods work under a lock on the dictionary. A second request for a name this process already
 * holds succeeds without asking the server again. A name held elsewhere fails at once instead of
 * waiting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Common;
using Symfonia.Common.Defs;

namespace Symfonia.Common.DAL
{
    /// <summary>
    /// Named locks of resources, held in the company database (application locks of the session) from
    /// <see cref="LockResource"/> until <see cref="UnLockResource"/>, so that one user at a time works on a resource.
    /// </summary>
    public static class FDALResourceLocks
    {
        /// <summary>
        /// The resource name maps to the connection whose session owns the lock; the entry is the
        /// only reference keeping that connection open.
        /// </summary>
        private static readonly Dictionary<string, SqlConnection> _held = new Dictionary<string, SqlConnection>();

        public static IResult LockResource(string name, LockTypeEnum lockType)
        {
            var result = new CResult("FDALResourceLocks.LockResource");
            try
            {
                lock (_held)
                {
                    // An already held name returns success whatever lockType is asked this time.
                    if (_held.ContainsKey(name)) return result;
                    var connection = DALFInitialization.OpenConnection();
                    using (var cmd = new SqlCommand("sp_getapplock", connection) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Resource", name);
                        // a delete holds the record exclusively (sp_getapplock has no delete mode)
                        cmd.Parameters.AddWithValue("@LockMode", lockType == LockTypeEnum.Delete ? LockTypeEnum.Exclusive.ToString() : lockType.ToString());
                        cmd.Parameters.AddWithValue("@LockOwner", "Session");
                        // A timeout of 0 means no waiting: a conflicting holder makes the call
                        // return a negative code at once.
                        cmd.Parameters.AddWithValue("@LockTimeout", 0);
                        var code = cmd.Parameters.Add("@Result", SqlDbType.Int);
                        code.Direction = ParameterDirection.ReturnValue;
                        cmd.ExecuteNonQuery();
                        // sp_getapplock returns 0 or 1 when the lock is granted and a negative
                        // value when it is not.
                        if ((int)code.Value < 0)
                        {
                            // Disposing the connection ends its session, so nothing is left held
                            // for a refused lock.
                            connection.Dispose();
                            result.Add(new InvalidOperationException("Zasób '" + name + "' jest zablokowany przez innego użytkownika."));
                            return result;
                        }
                    }
                    // The connection stays open on purpose; closing it would drop the lock just
                    // granted.
                    _held[name] = connection;
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }

        public static IResult UnLockResource(string name, LockTypeEnum lockType)
        {
            var result = new CResult("FDALResourceLocks.UnLockResource");
            try
            {
                lock (_held)
                {
                    // Unlocking a name this process does not hold is a no-op that reports success.
                    if (!_held.TryGetValue(name, out var connection)) return result;
                    // The entry is removed before the release call, so even if sp_releaseapplock
                    // throws, the name is forgotten and the using disposes the connection, which
                    // ends the session and its lock.
                    _held.Remove(name);
                    using (connection)
                    using (var cmd = new SqlCommand("sp_releaseapplock", connection) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@Resource", name);
                        cmd.Parameters.AddWithValue("@LockOwner", "Session");
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            return result;
        }
    }
}
