/*
 * Stores and queries the links between a bonus correction document and the documents it corrects,
 * in the [HM].[BonusCorrectionDocumentRelation] table. It uses plain ADO.NET commands over the
 * connection of a newly created trade database context. Every public method that reaches the
 * database passes a lambda to ExecuteWithConnection, which supplies a command on an open
 * connection and returns whatever the lambda returns. Id lists go to SQL Server as table-valued
 * parameters, each built from a one-column DataTable named Id. Each call creates and disposes its
 * own context, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class BonusCorrectionDocumentRelationRepository : IBonusCorrectionDocumentRelationRepository
    {
        /// <summary>
        /// Factory that supplies a fresh context for each call; it is the class's only field.
        /// </summary>
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public BonusCorrectionDocumentRelationRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Inserts one relation per id through a stored procedure, sending the whole list in a
        /// single round trip.
        /// </summary>
        public void AddRelations(int bonusCorrectionDocumentId, IList<int> correctedDocumentIds)
        {
            // A null or empty list returns before any context or connection is created, so nothing
            // is written.
            if (correctedDocumentIds == null || !correctedDocumentIds.Any())
            {
                return;
            }

            ExecuteWithConnection(command =>
            {
                command.CommandText = "[HM].[InsertBonusCorrectionDocumentRelations]";
                command.CommandType = CommandType.StoredProcedure;
                
                // The single column's name and type must match the table type named in the
                // parameter below; rows are added in list order.
                var table = new DataTable();
                table.Columns.Add("Id", typeof(int));
                foreach (var id in correctedDocumentIds)
                {
                    table.Rows.Add(id);
                }
                
                command.Parameters.Add(new SqlParameter("@bonusCorrectionDocumentId", SqlDbType.Int) { Value = bonusCorrectionDocumentId });
                command.Parameters.Add(new SqlParameter("@correctedDocumentIds", SqlDbType.Structured) 
                { 
                    Value = table,
                    TypeName = "[HM].[IntListTypeUnique]"
                });
                
                command.ExecuteNonQuery();
                return (object)null;
            });
        }

        /// <summary>
        /// Returns, for each requested bonus correction id that has at least one relation, the list
        /// of its corrected document ids.
        /// </summary>
        public IDictionary<int, IList<int>> GetRelatedDocumentIds(IList<int> bonusCorrectionDocumentIds)
        {
            // Null or empty input gives an empty dictionary without a database call.
            if (bonusCorrectionDocumentIds == null || !bonusCorrectionDocumentIds.Any())
            {
                return new Dictionary<int, IList<int>>();
            }

            return ExecuteWithConnection(command =>
            {
                // Because the filter uses IN over the table parameter, an input id that appears
                // twice still matches each relation row only once.
                command.CommandText = "SELECT BonusCorrectionDocumentId, CorrectedDocumentId FROM [HM].[BonusCorrectionDocumentRelation] WHERE BonusCorrectionDocumentId IN (SELECT Id FROM @documentIds)";
                command.CommandType = CommandType.Text;
                
                var table = new DataTable();
                table.Columns.Add("Id", typeof(int));
                foreach (var id in bonusCorrectionDocumentIds)
                {
                    table.Rows.Add(id);
                }
                
                command.Parameters.Add(new SqlParameter("@documentIds", SqlDbType.Structured) 
                { 
                    Value = table,
                    TypeName = "[HM].[IntListType]"
                });

                var result = new Dictionary<int, IList<int>>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var bonusCorrectionDocId = reader.GetInt32(0);
                        var correctedDocId = reader.GetInt32(1);

                        // Groups rows by the first column. For example, rows (10,1), (10,2) and
                        // (11,5) give {10: [1, 2], 11: [5]}. An input id with no rows is absent
                        // from the dictionary rather than mapped to an empty list. The query has
                        // no ORDER BY, so the order inside each list is whatever order the server
                        // returns.
                        if (!result.TryGetValue(bonusCorrectionDocId, out IList<int> correctedDocIds))
                        {
                            correctedDocIds = new List<int>();
                            result[bonusCorrectionDocId] = correctedDocIds;
                        }
                        correctedDocIds.Add(correctedDocId);
                    }
                }
                return (IDictionary<int, IList<int>>)result;
            });
        }

        /// <summary>
        /// Removes every relation for the given bonus correction id; matching no rows is not an
        /// error.
        /// </summary>
        public void DeleteRelationsByBonusCorrection(int bonusCorrectionDocumentId)
        {
            ExecuteWithConnection(command =>
            {
                command.CommandText = "DELETE FROM [HM].[BonusCorrectionDocumentRelation] WHERE BonusCorrectionDocumentId = @bonusCorrectionDocumentId";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@bonusCorrectionDocumentId", SqlDbType.Int) { Value = bonusCorrectionDocumentId });
                command.ExecuteNonQuery();
                return (object)null;
            });
        }

        /// <summary>
        /// Tells whether the id appears as a corrected document in any relation.
        /// </summary>
        public bool IsSourceOfBonusCorrection(int documentId)
        {
            return ExecuteWithConnection(command =>
            {
                command.CommandText = "SELECT CASE WHEN EXISTS (SELECT 1 FROM [HM].[BonusCorrectionDocumentRelation] WHERE CorrectedDocumentId = @documentId) THEN 1 ELSE 0 END";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@documentId", SqlDbType.Int) { Value = documentId });
                // The CASE expression yields exactly one row holding 1 or 0, so the scalar result
                // is never empty or NULL here.
                var result = (int)command.ExecuteScalar();
                return result == 1;
            });
        }

        /// <summary>
        /// Creates a context, opens its connection only if it is closed, and runs the action with a
        /// new command. It then closes the connection only if this method opened it. The command is
        /// disposed as soon as the action returns, so the action must finish reading its results
        /// before returning, as GetRelatedDocumentIds does with its reader.
        /// </summary>
        private T ExecuteWithConnection<T>(Func<IDbCommand, T> action)
        {
            using (var context = _tradeDbContextFactory.Create())
            {
                var connection = context.Database.Connection;
                var wasOpen = connection.State == ConnectionState.Open;
                try
                {
                    if (!wasOpen)
                    {
                        connection.Open();
                    }

                    using (var command = connection.CreateCommand())
                    {
                        return action(command);
                    }
                }
                finally
                {
                    // Closes the connection even when the action throws, but leaves it open if it
                    // was already open on entry.
                    if (!wasOpen && connection.State == ConnectionState.Open)
                    {
                        connection.Close();
                    }
                }
            }
        }
    }
}
