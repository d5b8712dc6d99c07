using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;

namespace PrilaDex.Manufacturing.Core.Helpers
{
    /// <summary>Runs a query on an open connection and makes one object of T per row.</summary>
    public static class SqlHelper
    {
        /// <summary>
        /// Each column goes to the writable property of the same name (case ignored); a NULL leaves the
        /// property's default; columns without a property are skipped. A closed connection is opened
        /// for the query and closed again.
        /// </summary>
        public static List<T> RetrieveObjectsFromQuery<T>(string query, SqlConnection connection, params SqlParameter[] parameters) where T : new()
        {
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite).ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            var result = new List<T>();
            bool opened = false;
            if (connection.State == ConnectionState.Closed)
            {
                connection.Open();
                opened = true;
            }
            try
            {
                using (var command = new SqlCommand(query, connection))
                {
                    if (parameters != null) command.Parameters.AddRange(parameters);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var item = new T();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (reader.IsDBNull(i) || !properties.TryGetValue(reader.GetName(i), out var property)) continue;
                                var target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                                var value = reader.GetValue(i);
                                property.SetValue(item, target.IsEnum ? Enum.ToObject(target, value) : target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target));
                            }
                            result.Add(item);
                        }
                    }
                    command.Parameters.Clear();
                }
            }
            finally
            {
                if (opened) connection.Close();
            }
            return result;
        }
    }
}
