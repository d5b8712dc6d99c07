/*
 * Reads and writes links between HM.DP rows and foreign order position ids, stored as DpId/ZpId
 * pairs in HM.AdvanceInvoiceSettlementForeignOrder. The two write methods run raw SQL on a
 * factory-made context's connection and return false on any exception. The reads either map rows
 * through SqlQuery or read them by hand from a data reader. The three IsAny checks build
 * TradeDbContext directly and only test whether a matching row exists.
 */
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class AdvanceInvoiceSettlementForeignOrderRepository : IAdvanceInvoiceSettlementForeignOrderRepository
    {
        /// <summary>
        /// Source of a fresh context for each call that uses it; that context is disposed when the
        /// call ends.
        /// </summary>
        readonly ITradeDbContextFactory tradeDbContextFactory;

        public AdvanceInvoiceSettlementForeignOrderRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Replaces the links of the HM.DP row found by super = docId and lp = nodeId with one link
        /// to foreignOrderPositionId, so repeating a call leaves a single row. Returns true when
        /// the batch runs without an exception; the number of changed rows is not reported.
        /// </summary>
        public bool AddAdvanceInvoiceSettlementForeignOrder(int docId, int nodeId, int foreignOrderPositionId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                try
                {
                    var cmd = tradeDbContext.Database.Connection.CreateCommand();

                    // The DELETE must run before the INSERT, or earlier links for that DpId would
                    // remain beside the new one.
                    cmd.CommandText = @"DECLARE @RelationsZp table(DpId INT, NodeId INT, ZpId INT); INSERT INTO @RelationsZp (NodeId, ZpId) VALUES (@nodeId, @zpId); UPDATE @RelationsZp SET DpId = dp.Id FROM @RelationsZp INNER JOIN HM.DP dp on dp.super = @docId and dp.lp = @nodeId; DELETE FROM HM.AdvanceInvoiceSettlementForeignOrder WHERE DpId in (SELECT r.DpId from @RelationsZp r)INSERT INTO HM.AdvanceInvoiceSettlementForeignOrder(DpId, ZpId) SELECT r.DpId, r.ZpId FROM @RelationsZp r;";
                    cmd.CommandType = System.Data.CommandType.Text;

                    cmd.Parameters.Add(new SqlParameter("@docId", docId));
                    cmd.Parameters.Add(new SqlParameter("@nodeId", nodeId));
                    cmd.Parameters.Add(new SqlParameter("@zpId", foreignOrderPositionId));

                    // A raw command needs an open connection, so it is opened here and closed
                    // again before returning.
                    cmd.Connection.Open();
                    cmd.ExecuteReader();
                    cmd.Connection.Close();

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Points every link whose DpId equals salePositionId at foreignOrderPositionId. Returns
        /// true even when no row matches, since the affected count is not checked.
        /// </summary>
        public bool UpdateAdvanceInvoiceSettlementForeignOrder(int salePositionId, int foreignOrderPositionId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                try
                {
                    var cmd = tradeDbContext.Database.Connection.CreateCommand();

                    cmd.CommandText = @"UPDATE HM.AdvanceInvoiceSettlementForeignOrder SET ZpId = @zpId WHERE DpId = @dpId";
                    cmd.CommandType = System.Data.CommandType.Text;

                    cmd.Parameters.Add(new SqlParameter("@dpId", salePositionId));
                    cmd.Parameters.Add(new SqlParameter("@zpId", foreignOrderPositionId));

                    cmd.Connection.Open();
                    cmd.ExecuteReader();
                    cmd.Connection.Close();

                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Lists the links of one foreign order position, giving the DP row's super as DkId and the
        /// ZP row's super as ZoId; columns bind to DTO properties by name. Returns an empty list
        /// when there are no links and null when the query throws.
        /// </summary>
        public List<AdvanceInvoiceSettlementForeignOrderDTO> GetAdvanceInvoiceSettlementForeignOrder(int foreignOrderPositionId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                try
                {
                    string query = @"SELECT dp.super AS DkId, dpzp.DpId AS DpId, zp.super AS ZoId, @ZpId AS ZpId FROM Hm.AdvanceInvoiceSettlementForeignOrder dpzp JOIN HM.DP dp ON dp.id = dpzp.DpId JOIN HM.ZP zp ON zp.id = @zpId WHERE dpzp.ZpId = @zpId";
                    var foreignOrderParam = new SqlParameter("zpId", foreignOrderPositionId);

                    // ToList runs the query while the context is still alive; enumerating later
                    // would hit a disposed context.
                    return tradeDbContext.Database.SqlQuery<AdvanceInvoiceSettlementForeignOrderDTO>(query, foreignOrderParam).ToList();
                }
                catch (Exception ex)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns one entry per linked position with its gross value and the gross value already
        /// settled. It has no try/catch, so database errors reach the caller.
        /// </summary>
        public IEnumerable<AdvanceInvoicePositionsDTO> GetForeignOrderPositionAdvanceInvoices(int foreignOrderPositionId)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                var cmd = tradeDbContext.Database.Connection.CreateCommand();

                // The settled sum counts only sale documents whose DK row has bufor = 0 and
                // anulowany = 0. Example: walBrutto 100.00 with settled rows of 30.00 and 20.00
                // gives 100.00 and 50.00.
                cmd.CommandText = @"SELECT dpz.super as [documentId], 
										   dpz.id as [positionId], 
										   CAST(ISNULL(SUM(dpz.walBrutto),0) as decimal(10, 2)) as [positionValueGross],
										   CAST(ISNULL((SELECT SUM(s.ValueGross)
														FROM [hm].AdvanceInvoiceSettlementSaleDocument s 
														JOIN [hm].DP dp ON dp.id = s.SaleDocumentDpId
														JOIN [hm].DK dk ON dk.id = dp.super AND dk.bufor = 0 AND dk.anulowany = 0
														WHERE s.AdvanceInvoiceDpId = dpz.id)
														,0) as decimal(10, 2)) as [positionSettledValueGross]
                                    FROM [hm].AdvanceInvoiceSettlementForeignOrder dpzp 
                                    JOIN [hm].DP dpz ON dpz.id = dpzp.DpId
                                    WHERE dpzp.ZpId = @zpId
                                    GROUP BY dpz.super, dpz.id
                                    ";
                cmd.CommandType = System.Data.CommandType.Text;

                cmd.Parameters.Add(new SqlParameter("zpId", foreignOrderPositionId));

                List<AdvanceInvoicePositionsDTO> list = new List<AdvanceInvoicePositionsDTO>();

                cmd.Connection.Open();
                // The int and decimal casts depend on the SQL types, which is why both sums are
                // cast to decimal(10, 2).
                DbDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(new AdvanceInvoicePositionsDTO()
                    {
                        DocumentId = (int)reader["DocumentId"],
                        PositionId = (int)reader["PositionId"],
                        PositionSettledValueGross = (decimal)reader["PositionSettledValueGross"],
                        PositionValueGross = (decimal)reader["PositionValueGross"],
                    });
                }
                cmd.Connection.Close();

                return list;
            }
        }

        /// <summary>
        /// True when any linked DP row belongs to a DK document with bufor = 0; TOP 1 keeps the
        /// result to at most one row.
        /// </summary>
        public bool IsAnyForeignOrderPositionAdvanceInvoiceIssued(int foreignOrderPositionId)
        {
            using (var tradeDbContext = new TradeDbContext())
            {
                string query = @"SELECT TOP 1 1 as ok
                                FROM [hm].AdvanceInvoiceSettlementForeignOrder dpzp 
                                JOIN [hm].DP dpz ON dpz.id = dpzp.DpId
                                JOIN [hm].DK dkz ON dkz.id = dpz.super
                                WHERE dpzp.ZpId = @zpId
	                                AND dkz.bufor = 0";

                var foreignOrderParam = new SqlParameter("zpId", foreignOrderPositionId);

                bool is_advance_invoice_issued = tradeDbContext.Database.SqlQuery<int>(query, foreignOrderParam).Any();

                return is_advance_invoice_issued;
            }
        }

        /// <summary>
        /// Same check, but the DK document must have bit 0x2000 set in flag.
        /// </summary>
        public bool IsAnyForeignOrderPositionAdvanceInvoiceCorrected(int foreignOrderPositionId)
        {
            using (var tradeDbContext = new TradeDbContext())
            {
                string query = @"SELECT TOP 1 1 as ok
                                FROM [hm].AdvanceInvoiceSettlementForeignOrder dpzp 
                                JOIN [hm].DP dpz ON dpz.id = dpzp.DpId
                                JOIN [hm].DK dkz ON dkz.id = dpz.super
                                WHERE dpzp.ZpId = @zpId
	                                AND dkz.flag & 0x2000 <> 0";

                var foreignOrderParam = new SqlParameter("zpId", foreignOrderPositionId);

                bool is_advance_invoice_issued = tradeDbContext.Database.SqlQuery<int>(query, foreignOrderParam).Any();

                return is_advance_invoice_issued;
            }
        }

        /// <summary>
        /// Same check on bit 0x04 of the DK column exp_fk.
        /// </summary>
        public bool IsAnyForeignOrderPositionAdvanceInvoiceFiscal(int foreignOrderPositionId)
        {
            using (var tradeDbContext = new TradeDbContext())
            {
                string query = @"SELECT TOP 1 1 as ok
                                FROM [hm].AdvanceInvoiceSettlementForeignOrder dpzp 
                                JOIN [hm].DP dpz ON dpz.id = dpzp.DpId
                                JOIN [hm].DK dkz ON dkz.id = dpz.super
                                WHERE dpzp.ZpId = @zpId
	                                AND dkz.exp_fk & 0x04 <> 0";

                var foreignOrderParam = new SqlParameter("zpId", foreignOrderPositionId);

                bool is_advance_invoice_issued = tradeDbContext.Database.SqlQuery<int>(query, foreignOrderParam).Any();

                return is_advance_invoice_issued;
            }
        }
    }
}
