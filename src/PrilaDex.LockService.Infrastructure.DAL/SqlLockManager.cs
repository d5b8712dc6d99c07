/*
 * Takes and releases SQL Server application locks through sp_getapplock and sp_releaseapplock on
 * one connection, which the first AcquireLock opens. The locks are owned by that session, so the
 * connection stays open while any name is held. Releasing the last held name, or calling Dispose,
 * closes the connection and clears the set. Lock names carry the owner prefix, so owners of one
 * name share the same locks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Database.Interfaces;
using PrilaDex.LockService.Interfaces.Enums;

namespace PrilaDex.LockService.Infrastructure.DAL
{
    /// <summary>
    /// Locks resources of the company database as SQL Server application locks (sp_getapplock), owned
    /// by one session that stays open while any lock is held.
    /// </summary>
    public class SqlLockManager : IDisposable
    {
        private readonly IConnectionStringProvider connectionStringProvider;
        private readonly string ownerName;
        /// <summary>
        /// Names granted on the open connection; ReleaseLock calls the server only for a name it
        /// finds here.
        /// </summary>
        private readonly HashSet<string> held = new HashSet<string>();
        private SqlConnection connection;

        /// <param name="ownerName">Added to the lock names, so owners of one name share them; null: none.</param>
        public SqlLockManager(IConnectionStringProvider connectionStringProvider, string ownerName)
        {
            this.connectionStringProvider = connectionStringProvider;
            this.ownerName = ownerName;
        }

        /// <summary>True when the lock was taken at once; false when another session holds it.</summary>
        public bool AcquireLock(string resourceId, LockMode mode)
        {
            var name = LockName(resourceId);
            if (connection == null)
            {
                connection = new SqlConnection(connectionStringProvider.ConnectionString);
                connection.Open();
            }

            using (var command = new SqlCommand("sp_getapplock", connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.AddWithValue("@Resource", name);
                // Read maps to Shared, Write to Update, and any other mode to Exclusive.
                command.Parameters.AddWithValue("@LockMode", mode == LockMode.Read ? "Shared" : mode == LockMode.Write ? "Update" : "Exclusive");
                command.Parameters.AddWithValue("@LockOwner", "Session");
                // A zero timeout makes the call return at once instead of waiting for another
                // holder.
                command.Parameters.AddWithValue("@LockTimeout", 0);
                var returnValue = command.Parameters.Add("@Result", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.ReturnValue;
                command.ExecuteNonQuery();
                // sp_getapplock returns 0 or 1 when the lock is granted and a negative code, such
                // as -1 on timeout, when it is not.
                if ((int)returnValue.Value < 0)
                {
                    return false;
                }
            }

            held.Add(name);
            return true;
        }

        public void ReleaseLock(string resourceId)
        {
            var name = LockName(resourceId);
            if (connection == null || !held.Remove(name))
            {
                return;
            }

            using (var command = new SqlCommand("sp_releaseapplock", connection) { CommandType = CommandType.StoredProcedure })
            {
                command.Parameters.AddWithValue("@Resource", name);
                command.Parameters.AddWithValue("@LockOwner", "Session");
                command.ExecuteNonQuery();
            }

            // With nothing left held the session is no longer needed, so the connection is closed;
            // the next AcquireLock opens a new one.
            if (held.Count == 0)
            {
                Dispose();
            }
        }

        public void Dispose()
        {
            held.Clear();
            connection?.Dispose();
            connection = null;
        }

        /// <summary>
        /// Owner "A" and resource "R" give "A:R"; a null or empty owner leaves "R".
        /// </summary>
        private string LockName(string resourceId) => string.IsNullOrEmpty(ownerName) ? resourceId : ownerName + ":" + resourceId;
    }
}
