/*
 * Loads VAT totals per rate for a set of documents by calling the
 * [HM].[GetDocumentVatRatesSummary] stored procedure. Before the call it looks up two VAT rates
 * through the VAT rates repository. It passes their ids together with the document base and the
 * document ids, which go as a table-valued parameter. Each result row becomes one
 * DocumentVatRateSummary, read by column position. The connection is opened and closed around the
 * command only when it was not already open.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO.Documents;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentVatSummaryRepository : IDocumentVatSummaryRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        private readonly IVatRatesRepository _vatRatesRepository;
        public DocumentVatSummaryRepository(ITradeDbContextFactory tradeDbContextFactory, IVatRatesRepository vatRatesRepository)
        {
            this._tradeDbContextFactory = tradeDbContextFactory;
            this._vatRatesRepository = vatRatesRepository;
        }
        
        /// <summary>
        /// Returns one summary for each row the procedure yields, in reader order.
        /// </summary>
        public List<DocumentVatRateSummary> GetSummaryVatRates(IList<int> documentIds, int documentBase)
        {
            // Null or empty input returns an empty list before either rate lookup or any database
            // call.
            if (documentIds == null || !documentIds.Any())
            {
                return new List<DocumentVatRateSummary>();
            }

            var vatRateNP = _vatRatesRepository.GetNP();
            var vatRateZW = _vatRatesRepository.GetBySubTyp((short)SubTyp.ExemptZw);
            // A rate that is not found is sent as id 0; for example, a null result from GetNP
            // gives @npRateId = 0.
            var np = vatRateNP?.Id ?? 0;
            var zw = vatRateZW?.Id ?? 0;
            
            var result = new List<DocumentVatRateSummary>();

            using (var context = _tradeDbContextFactory.Create())
            {
                var connection = context.Database.Connection;
                // Records whether the connection was already open, so that the finally block
                // closes it only when this method opened it.
                var wasOpen = connection.State == ConnectionState.Open;
                try
                {
                    if (!wasOpen) connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "[HM].[GetDocumentVatRatesSummary]";
                        command.CommandType = CommandType.StoredProcedure;

                        var table = new DataTable();
                        table.Columns.Add("Id", typeof(int));
                        foreach (var id in documentIds)
                        {
                            table.Rows.Add(id);
                        }

                        command.Parameters.Add(new SqlParameter("@documentBase", SqlDbType.Int) { Value = documentBase });
                        command.Parameters.Add(new SqlParameter("@documentIds", SqlDbType.Structured)
                        {
                            Value = table,
                            TypeName = "[HM].[IntListTypeUnique]"
                        });
                        command.Parameters.Add(new SqlParameter("@npRateId", SqlDbType.Int) { Value = np });
                        command.Parameters.Add(new SqlParameter("@zeroRateId", SqlDbType.Int) { Value = zw });
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Columns are read by ordinals 0 to 7, so the procedure's column
                                // order must match this mapping. Only the code column is checked
                                // for NULL, and a NULL code becomes an empty string. A NULL in the
                                // id or any decimal column makes its Get call throw.
                                var item = new DocumentVatRateSummary()
                                {
                                    Id = reader.GetInt32(0),
                                    Code = reader.IsDBNull(1) ? string.Empty : reader.GetString(1),
                                    Value = reader.GetDecimal(2),
                                    ValuePLN = reader.GetDecimal(3),
                                    ValueGross = reader.GetDecimal(4),
                                    ValueGrossPLN = reader.GetDecimal(5),
                                    ValueVat = reader.GetDecimal(6),
                                    ValueVatPLN = reader.GetDecimal(7),
                                };
                                result.Add(item);
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even when reading throws, and leaves a connection that was already open
                    // still open.
                    if (!wasOpen && connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }
            return result;
        }
    }
}
