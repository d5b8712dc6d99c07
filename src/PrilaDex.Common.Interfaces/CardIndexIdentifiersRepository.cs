// The program's reader of a card index's row identifiers (ICardIndexIdentifiersRepository), which no part
// of the first commit holds; written from its callers (013's grid, 017's contractor repositories): the
// query's first column, read on the company database that ConnectionStringSupplier names.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using PrilaDex.Common.SQL.DAL;

namespace PrilaDex.Common.Interfaces
{
    public class CardIndexIdentifiersRepository : ICardIndexIdentifiersRepository
    {
        public List<int> GetIdentifiers(string sqlQuery, params object[] parameters)
        {
            return new List<int>(GetIdentifiersIterator(sqlQuery, parameters));
        }

        /// <summary>The parameters are DbParameters, or values the query names @p0, @p1 ...</summary>
        public IEnumerable<int> GetIdentifiersIterator(string sqlQuery, params object[] parameters)
        {
            using (var connection = new SqlConnection(ConnectionStringSupplier.ConnectionString))
            using (var command = new SqlCommand(sqlQuery, connection))
            {
                for (int i = 0; i < (parameters?.Length ?? 0); i++)
                {
                    command.Parameters.Add(parameters[i] as DbParameter ?? new SqlParameter("@p" + i, parameters[i] ?? System.DBNull.Value));
                }

                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetInt32(0);
                    }
                }
            }
        }
    }
}
