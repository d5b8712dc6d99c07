/*
 * Reads data related to foreign orders through two stored procedures. Each call creates its own
 * context from the injected factory and disposes it before returning.
 */
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Diagnostics.CodeAnalysis;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    [ExcludeFromCodeCoverage]
    public class RelatedForeignOrderRepository : IRelatedForeignOrderRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public RelatedForeignOrderRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// A missing position id or sale document id is sent as SQL NULL. The parameters are
        /// created with SqlDbType.Int so they keep their type even while holding DBNull. ToList
        /// materializes the rows before the context is disposed.
        /// </summary>
        public IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderPositions(int foreignOrderDocumentId, int? foreignOrderPositionId, int? saleDocumentId)
        {

            using (var metadataTradeDbContext = tradeDbContextFactory.Create())
            {

                var foreignOrderPositionIdParameter = new SqlParameter("foreignOrderPositionId", SqlDbType.Int);
                if (foreignOrderPositionId.HasValue)
                {
                    foreignOrderPositionIdParameter.Value = foreignOrderPositionId.Value;
                }
                else
                {
                    foreignOrderPositionIdParameter.Value = System.DBNull.Value;
                }

                var saleDocumentIdParameter = new SqlParameter("saleDocumentId", SqlDbType.Int);
                if (saleDocumentId.HasValue)
                {
                    saleDocumentIdParameter.Value = saleDocumentId.Value;
                }
                else
                {
                    saleDocumentIdParameter.Value = System.DBNull.Value;
                }

                return metadataTradeDbContext.Database.SqlQuery<ReleatedForeignOrderPositionDto>
                ("exec hm.GetRelatedForeignOrderPositions @foreignOrderId, @foreignOrderPositionId, @saleDocumentId",
                    new SqlParameter("foreignOrderId", foreignOrderDocumentId),
                    foreignOrderPositionIdParameter,
                    saleDocumentIdParameter).ToList();
            }
        }

        /// <summary>
        /// Returns the procedure's scalar when it is a string. It returns an empty string when the
        /// scalar is null, DBNull or of another type.
        /// </summary>
        public string GetForeignOrderRelatedDocumentInBuffer(bool foreignOrder, int documentId)
        {
            string documentsWithNumber = "";
            using (var metadataTradeDbContext = tradeDbContextFactory.Create())
            {
                var command = metadataTradeDbContext.Database.Connection.CreateCommand();

                command.CommandText = "[HM].[GetForeignOrderRelatedDocumentInBuffer]";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@documentId", documentId));
                command.Parameters.Add(new SqlParameter("@foreignOrder", foreignOrder));

                command.Connection.Open();

                if (command.ExecuteScalar() is string result)
                {
                    documentsWithNumber = result;
                }

                command.Connection.Close();

                return documentsWithNumber;
            }
        }
    }
}
