/*
 * Reads advance-invoice amounts for a document through raw ADO.NET commands. Each method creates
 * its own context from the injected factory, opens that context's connection, runs one
 * parameterized query or stored procedure, and closes the connection again, so calls share no
 * state beyond the factory. GetForeignOrderAmountToSettle builds on GetAdvanceInvoicesTotal: it
 * subtracts the linked advances from the order's gross amount and never goes below zero. Sums that
 * come back as SQL NULL, or queries that find no row, leave the result at 0. All four public
 * breakdown overloads end in one private method, and only the stored procedure name differs
 * between them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System.Data;
using System.Linq;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class RelatedAdvanceInvoiceRepository : IRelatedAdvanceInvoiceRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        private const short RELATION_TYPE_ZMO_NZZ = 157;

        public RelatedAdvanceInvoiceRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Sums walbrutto of HM.DK rows reached through HM.ZZ, where id1 is the order and id2 is
        /// the invoice, counting only rows with anulowany = 0 and bufor = 0. Returns 0 when nothing
        /// links, because SUM then yields NULL and the DBNull check skips the assignment.
        /// </summary>
        public decimal GetAdvanceInvoicesTotal(int foreignOrderId)
        {
            decimal result = default(decimal);

            using (var metadataTradeDbContext = tradeDbContextFactory.Create())
            {
                var command = metadataTradeDbContext.Database.Connection.CreateCommand();
                command.CommandText = @"select SUM(d.walbrutto) as value from HM.ZZ z inner join HM.DK d on d.id = z.id2 and z.baza2 = @saleDocumentType and d.anulowany = 0 and d.bufor = 0 where z.id1 = @id and z.typ = @type and z.baza1 = @foreignOrderType";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", foreignOrderId));
                command.Parameters.Add(new SqlParameter("@type", RELATION_TYPE_ZMO_NZZ));
                // Fixed values for the baza1 and baza2 filters in the query text, so only links
                // between these two kinds of rows are summed.
                command.Parameters.Add(new SqlParameter("@foreignOrderType", 45));
                command.Parameters.Add(new SqlParameter("@saleDocumentType", 16));

                command.Connection.Open();
                var reader = command.ExecuteReader();
                // SUM without GROUP BY returns exactly one row, so this loop runs once. The sum is
                // uncast here, which is why Convert.ToDecimal is used rather than a type pattern.
                while (reader.Read())
                {
                    if (reader[0] != DBNull.Value)
                    {
                        result = Convert.ToDecimal(reader[0]);
                    }
                }
                command.Connection.Close();

                return result;
            }
        }

        /// <summary>
        /// Opens two contexts one after the other: one inside GetAdvanceInvoicesTotal and one here.
        /// Example: order walbrutto 1000.00 and advances 300.00 gives 700.00. Advances of 1200.00
        /// give 0.
        /// </summary>
        public decimal GetForeignOrderAmountToSettle(int foreignOrderId)
        {
            var advanceInvoicesTotal = GetAdvanceInvoicesTotal(foreignOrderId);
            decimal result = default(decimal);

            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                var command = tradeDbContext.Database.Connection.CreateCommand();
                // The cast to decimal(24,2) makes the scalar arrive as a decimal, which the type
                // pattern below needs.
                command.CommandText = "select cast((walbrutto) as decimal(24,2)) as value from HM.ZO where id = @id";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", foreignOrderId));

                command.Connection.Open();
                var queryResult = command.ExecuteScalar();
                // ExecuteScalar gives null when no HM.ZO row has this id and DBNull when walbrutto
                // is NULL. Neither matches the pattern, so the order amount stays 0 and the method
                // returns 0.
                if (queryResult is decimal foreignOrderAmount)
                {
                    result = foreignOrderAmount;
                }

                command.Connection.Close();
            }

            if (advanceInvoicesTotal >= result)
            {
                return 0;
            }

            return result - advanceInvoicesTotal;
        }

        /// <summary>
        /// SqlQuery maps columns to DTO properties by their aliases. SqlQuery is deferred, so
        /// FirstOrDefault must run inside the using block, before the context is disposed. It
        /// returns null when no order has this id.
        /// </summary>
        public ForeignOrderHeaderDataDTO GetForeignOrderHeaderData(int foreignOrderId)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                var sql = @"select kod as DocumentNumber, datasp as OperationDate, CAST(walBrutto AS DECIMAL(24,2)) as ValueGross, waluta as Currency from [HM].[ZO] where id = @id";
                return tradeDbContext.Database.SqlQuery<ForeignOrderHeaderDataDTO>(sql, new SqlParameter("@id", foreignOrderId))
                                                .Select(x => new ForeignOrderHeaderDataDTO()
                                                {
                                                    DocumentNumber = x.DocumentNumber,
                                                    ValueGross = x.ValueGross,
                                                    OperationDate = x.OperationDate,
                                                    Currency = x.Currency
                                                })
                                                .FirstOrDefault();
            }
        }

        /// <summary>
        /// Sums walbrutto of every HM.DK row whose iddokkoryg points at documentId, skipping rows
        /// with anulowany or bufor set. Returns 0 when there are none.
        /// </summary>
        public decimal GetAdvanceInvoiceCorrectionsTotal(int documentId)
        {
            decimal result = default(decimal);

            using (var dbContext = tradeDbContextFactory.Create())
            {
                var command = dbContext.Database.Connection.CreateCommand();
                command.CommandText = "select cast(SUM(d.walbrutto) as decimal(24,2)) as value from HM.DK d where d.iddokkoryg = @id and d.anulowany = 0 and d.bufor = 0";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", documentId));

                command.Connection.Open();
                var queryResult = command.ExecuteScalar();
                if (queryResult is decimal correctionsTotal)
                {
                    result = correctionsTotal;
                }
                command.Connection.Close();

                return result;
            }
        }

        /// <summary>
        /// Like GetAdvanceInvoiceCorrectionsTotal, but it counts only rows whose id is below
        /// currentDocumentId. This excludes the current document and any row with a higher id.
        /// </summary>
        public decimal GetAdvanceInvoiceCorrectionsTotalBeforeCurrent(int documentId, int currentDocumentId)
        {
            decimal result = default(decimal);

            using (var dbContext = tradeDbContextFactory.Create())
            {
                var command = dbContext.Database.Connection.CreateCommand();
                command.CommandText = "select cast(SUM(d.walbrutto) as decimal(24,2)) as value from HM.DK d where d.iddokkoryg = @id and d.anulowany = 0 and d.id < @currentDocumentId";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", documentId));
                command.Parameters.Add(new SqlParameter("@currentDocumentId", currentDocumentId));

                command.Connection.Open();
                var queryResult = command.ExecuteScalar();
                if (queryResult is decimal correctionsTotal)
                {
                    result = correctionsTotal;
                }
                command.Connection.Close();

                return result;
            }
        }

        /// <summary>
        /// Sums settlement ValueGross for positions that belong to document documentId. A
        /// settlement counts only when the sale document it points at has bufor = 0 and anulowany =
        /// 0. Positions whose flag has bit 0x4000 set are skipped.
        /// </summary>
        public decimal GetAdvanceInvoiceSettlementsTotal(int documentId)
        {
            decimal result = default(decimal);

            using (var dbContext = tradeDbContextFactory.Create())
            {
                var command = dbContext.Database.Connection.CreateCommand();
                command.CommandText = @"select cast(SUM(s.ValueGross) as decimal(24,2)) as SumValueGross
                                    from HM.AdvanceInvoiceSettlementSaleDocument s
                                    join hm.DP dpz on dpz.id = s.AdvanceInvoiceDpId
                                    join hm.DK dkz on dkz.id = dpz.super
                                    join hm.DP dp on dp.id = s.SaleDocumentDpId
                                    join hm.DK dk on dk.id = dp.super and dk.bufor = 0 and dk.anulowany = 0
                                    where dkz.id = @id and dpz.flag & 0x4000 = 0";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", documentId));

                command.Connection.Open();
                var queryResult = command.ExecuteScalar();
                if (queryResult is decimal correctionsTotal)
                {
                    result = correctionsTotal;
                }
                command.Connection.Close();

                return result;
            }
        }

        /// <summary>
        /// Returns the kurs of the correction with the highest id below currentDocumentId that
        /// points at the original invoice, read as decimal(24,8). Returns null when no such
        /// correction exists. The finally block closes the connection even if the query throws.
        /// </summary>
        public decimal? GetPreviousAdvanceCorrectionExchangeRate(int originalAdvanceInvoiceId, int currentDocumentId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var command = dbContext.Database.Connection.CreateCommand();
                command.CommandText = @"select top 1 cast(d.kurs as decimal(24, 8))
                                    from HM.DK d
                                    where d.iddokkoryg = @originalAdvanceInvoiceId
                                      and d.anulowany = 0
                                      and d.bufor = 0
                                      and d.id < @currentDocumentId
                                    order by d.id desc";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@originalAdvanceInvoiceId", originalAdvanceInvoiceId));
                command.Parameters.Add(new SqlParameter("@currentDocumentId", currentDocumentId));

                command.Connection.Open();
                try
                {
                    var result = command.ExecuteScalar();
                    return result != null && result != DBNull.Value ? Convert.ToDecimal(result) : (decimal?)null;
                }
                finally
                {
                    command.Connection.Close();
                }
            }
        }

        public bool IsDocumentPositionHaveAdvanceInvoiceSettlements(int documentPositionId)
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                var command = dbContext.Database.Connection.CreateCommand();
                // TOP 1 1 only probes whether a settlement row exists. The method reads HasRows
                // and never reads any values.
                command.CommandText = @"SELECT TOP 1 1 AS HaveAdvanceInvoiceSettlement FROM hm.AdvanceInvoiceSettlementSaleDocument WHERE AdvanceInvoiceDpId = @id";
                command.CommandType = CommandType.Text;
                command.Parameters.Add(new SqlParameter("@id", documentPositionId));
                command.Connection.Open();

                var result = !command.ExecuteReader().HasRows;
                command.Connection.Close();
                return result;
            }
        }

        /// <summary>
        /// Passes documentId 0 to the three-argument overload.
        /// </summary>
        public IEnumerable<AdvanceInvoiceBreakdownDTO> AdvanceInvoiceBreakdown(int foreignOrderId, decimal value)
        {
            return AdvanceInvoiceBreakdown(foreignOrderId, 0, value);
        }

        public IEnumerable<AdvanceInvoiceBreakdownDTO> AdvanceInvoiceBreakdown(int foreignOrderId, int documentId, decimal value)
        {
            return AdvanceInvoiceBreakdown(foreignOrderId, documentId, value, "[HM].[AdvanceInvoiceBreakdown]");
        }

        /// <summary>
        /// Passes documentId 0, like the plain overload, but routes to the VAT stored procedure.
        /// </summary>
        public IEnumerable<AdvanceInvoiceBreakdownDTO> AdvanceInvoiceBreakdownByVAT(int foreignOrderId, decimal value)
        {
            return AdvanceInvoiceBreakdownByVAT(foreignOrderId, 0, value);
        }

        public IEnumerable<AdvanceInvoiceBreakdownDTO> AdvanceInvoiceBreakdownByVAT(int foreignOrderId, int documentId, decimal value)
        {
            return AdvanceInvoiceBreakdown(foreignOrderId, documentId, value, "[HM].[AdvanceInvoiceBreakdownByVAT]");
        }

        /// <summary>
        /// procName selects the stored procedure. Each result column is cast directly, so a NULL in
        /// any of the four columns throws InvalidCastException.
        /// </summary>
        private IEnumerable<AdvanceInvoiceBreakdownDTO> AdvanceInvoiceBreakdown(int foreignOrderId, int documentId, decimal value, string procName)
        {
            using (var tradeDbContext = tradeDbContextFactory.Create())
            {
                var command = tradeDbContext.Database.Connection.CreateCommand();
                command.CommandText = procName;
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@foreignOrderId", foreignOrderId));
                command.Parameters.Add(new SqlParameter("@documentId", documentId));
                command.Parameters.Add(new SqlParameter("@value", value));
                // The list is filled completely before the context is disposed, so callers can
                // enumerate it afterwards.
                var result = new List<AdvanceInvoiceBreakdownDTO>();
                command.Connection.Open();
                var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    result.Add(new AdvanceInvoiceBreakdownDTO()
                    {
                        ForeignOrderId = (int)reader["ForeignOrderId"],
                        ForeignOrderPosId = (int)reader["ForeignOrderPosId"],
                        CorrectedDocumentPosId = (int)reader["CorrectedDocumentPosId"],
                        ValueGross = (decimal)reader["ValueGross"]
                    });
                }

                command.Connection.Close();

                return result;
            }
        }
    }
}
