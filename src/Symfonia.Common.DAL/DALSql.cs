using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Symfonia.Common.DAL
{
    /// <summary>Parameterised SQL on the company database of <see cref="DALFInitialization"/>.</summary>
    public static class DALSql
    {
        private static readonly HashSet<string> _ensured = new HashSet<string>();

        private static SqlCommand Command(SqlConnection connection, string sql, object[] args)
        {
            var cmd = new SqlCommand(sql, connection);
            for (int i = 0; i < (args?.Length ?? 0); i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>Runs <paramref name="createSql"/> once per database, for a table the core keeps itself.</summary>
        public static void Ensure(string key, string createSql)
        {
            string id = key + "|" + DALFInitialization.ConnectionString;
            lock (_ensured)
            {
                if (_ensured.Contains(id)) return;
                Execute(createSql);
                _ensured.Add(id);
            }
        }

        public static int Execute(string sql, params object[] args)
        {
            using (var connection = DALFInitialization.OpenConnection())
            using (var cmd = Command(connection, sql, args))
                return cmd.ExecuteNonQuery();
        }

        public static object Scalar(string sql, params object[] args)
        {
            using (var connection = DALFInitialization.OpenConnection())
            using (var cmd = Command(connection, sql, args))
            {
                object v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        public static List<T> Query<T>(string sql, Func<IDataRecord, T> read, params object[] args)
        {
            var list = new List<T>();
            using (var connection = DALFInitialization.OpenConnection())
            using (var cmd = Command(connection, sql, args))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) list.Add(read(r));
            return list;
        }

        /// <summary>The column's value as T (an enum from its number, a nullable from NULL, a number of another width), default where NULL.</summary>
        public static T Get<T>(this IDataRecord r, string column) => r.Get(column, typeof(T)) is T v ? v : default(T);

        /// <summary>The column's value as the type, as <see cref="Get{T}"/> reads it; null where NULL.</summary>
        public static object Get(this IDataRecord r, string column, Type type)
        {
            object v = r[column];
            if (v is DBNull)
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsInstanceOfType(v) ? v : type.IsEnum ? Enum.ToObject(type, v) : Convert.ChangeType(v, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
