/*
 * Returns the root corrected position records for a list of position ids by running the
 * HM.GetRootCorrectedPositionGuidsByIdList stored procedure through the context's raw SQL query
 * support. The ids go to the server as one table-valued parameter, and each result row is mapped
 * onto a DocumentRootCorrectedPosition.
 */
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Interfaces.DTO.Documents;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Transactions;
using PrilaDex.Handel.Dal;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentRootCorrectedPositionRepository : IDocumentRootCorrectedPositionRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        public DocumentRootCorrectedPositionRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }
        
        public List<DocumentRootCorrectedPosition> GetRootCorrectedPositionGuidsByIdList(IList<int> positionsIds)
        {
            // Null or empty input returns an empty list without creating a context.
            if (positionsIds == null || !positionsIds.Any())
            {
                return new List<DocumentRootCorrectedPosition>();
            }

            var table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            foreach (var id in positionsIds)
            {
                table.Rows.Add(id);
            }
            using (var context = _tradeDbContextFactory.Create())
            {
                var param = new SqlParameter
                {
                    SqlDbType = System.Data.SqlDbType.Structured,     
                    TypeName = "HM.IntListType",                      
                    ParameterName = "@IdList",
                    Value = table
                };

                var sql = "EXEC HM.GetRootCorrectedPositionGuidsByIdList @IdList";

                // SqlQuery maps result columns to DTO properties by name. ToList runs the query
                // before the context is disposed at the end of the using block.
                return context.Database.SqlQuery<DocumentRootCorrectedPosition>(sql, param).ToList();
            }
        }

    }
}
