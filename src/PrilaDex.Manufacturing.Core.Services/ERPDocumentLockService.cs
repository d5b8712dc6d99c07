using System.Data;
using System.Data.SqlClient;

namespace PrilaDex.Manufacturing.Core.Services
{
    /// <summary>
    /// Whether the trade module holds a document open for editing. The trade module takes an exclusive
    /// application lock on "prefix baseId documentId" (for example "1 33 250" for stock document 250)
    /// while the document is edited.
    /// </summary>
    public static class ERPDocumentLockService
    {
        /// <summary>True when another session holds the document's lock (the lock could not be granted now).</summary>
        public static bool CheckDocumentLock(SqlConnection connection, string prefix, string baseId, string documentId)
        {
            bool close = connection.State != ConnectionState.Open;
            if (close) connection.Open();
            try
            {
                using (var cmd = new SqlCommand("SELECT APPLOCK_TEST('public', @resource, 'Exclusive', 'Session')", connection))
                {
                    cmd.Parameters.AddWithValue("@resource", string.Format("{0} {1} {2}", prefix, baseId, documentId));
                    return System.Convert.ToInt32(cmd.ExecuteScalar()) == 0;
                }
            }
            finally
            {
                if (close) connection.Close();
            }
        }
    }
}
