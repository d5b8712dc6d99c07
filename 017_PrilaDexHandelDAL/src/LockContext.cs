/*
 * Takes and releases application-level database locks by running the HM.x_Lock and HM.x_UnLock
 * procedures over one SqlConnection kept for the object's lifetime. The connection opens on first
 * use and is reused by later calls until Dispose closes it. Both calls report success only when
 * the procedure's first result column is 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Common.SQL.DAL;
using DbLocks = PrilaDex.Handel.Interfaces.Enums.DbLocks;

namespace PrilaDex.Handel.Dal
{
    public class LockContext : IDisposable
    {
        /// <summary>
        /// Created in the constructor and owned by this instance, which closes and disposes it.
        /// </summary>
        private SqlConnection connection = null;


        public LockContext()
        {
            connection = new SqlConnection(ConnectionStringSupplier.ConnectionString);
        }

        public bool CreateAppLock(Tables type, int resourceId, DbLocks.LockModes lockMode)
        {
            // Opens lazily, so creating a LockContext does not touch the database until a lock
            // call is made.
            if (connection.State != ConnectionState.Open)
                connection.Open();

            using (var cmd = new SqlCommand("exec HM.x_Lock @owner,@type,@id,@mode", connection))
            {
                // The owner code is fixed at 1 for every call from this class.
                cmd.Parameters.Add(new SqlParameter("@owner", (short) 1));
                cmd.Parameters.Add(new SqlParameter("@type", type));
                cmd.Parameters.Add(new SqlParameter("@id", resourceId));
                cmd.Parameters.Add(new SqlParameter("@mode", lockMode));
                var reader = cmd.ExecuteReader();
                // True only when a row comes back with 0 in its first column; no row or any other
                // value yields false. The reader is closed on both paths because it is not in a
                // using block.
                if (reader.HasRows && reader.Read())
                {
                    if (reader.GetInt32(0) == 0)
                    {
                        reader.Close();
                        return true;
                    }
                }
                reader.Close();
            }

            return false;
        }

        /// <summary>
        /// Mirrors CreateAppLock, but calls the unlock procedure with the same owner, type, id and
        /// mode.
        /// </summary>
        public bool ReleaseAppLock(Tables type, int resourceId, DbLocks.LockModes lockMode)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            using (var cmd = new SqlCommand("exec HM.x_UnLock @owner,@type,@id,@mode", connection))
            {
                cmd.Parameters.Add(new SqlParameter("@owner", (short) 1));
                cmd.Parameters.Add(new SqlParameter("@type", type));
                cmd.Parameters.Add(new SqlParameter("@id", resourceId));
                cmd.Parameters.Add(new SqlParameter("@mode", lockMode));
                var reader = cmd.ExecuteReader();
                if (reader.HasRows && reader.Read())
                {
                    if (reader.GetInt32(0) == 0)
                    {
                        reader.Close();
                        return true;
                    }
                }

                reader.Close();
            }

            return false;
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// disposedValue makes repeated Dispose calls no-ops, so the connection is closed and
        /// disposed only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    connection.Close();
                    connection.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
