/*
 * Runs the database dimension workflow for a document through a single stored procedure call on a
 * new TradeDbContext. It passes the document id, user id, an optional base document id and a bind
 * token.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class DimensionsService : IDimensionsService
    {
        /// <summary>
        /// baseDocumentId is nullable and goes straight into the parameter Value. bindToken is
        /// declared as VarChar with size 255, so SqlParameter sends at most 255 characters.
        /// </summary>
        [Obsolete("Użyj metody z DimensioningService")]
        public void CopyDimensionsFromBaseDocument(int documentId, int userId, Nullable<int> baseDocumentId, string bindToken)
        {
            using (TradeDbContext tradeDbContext = new TradeDbContext())
            {
                tradeDbContext.Database.ExecuteSqlCommand("exec dim.DimWorkFlow_HM_DP @documentId, @userId, @baseDocumentId, @bindToken",
                    new SqlParameter("documentId", SqlDbType.Int) { Value = documentId },
                    new SqlParameter("userId", SqlDbType.Int) { Value = userId },
                    new SqlParameter("baseDocumentId", SqlDbType.Int) { Value = baseDocumentId },
                    new SqlParameter("bindToken", SqlDbType.VarChar, 255) { Value = bindToken }
                    );
            }
        }
    }
}
