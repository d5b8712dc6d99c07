/*
 * Runs raw SQL against the trade database to version foreign orders. One query checks for linked
 * documents not yet tied to a version, and the other creates a new version through a stored
 * procedure. Each method opens and disposes its own TradeDbContext.
 */
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using Symfonia.Common.Defs;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class ForeignOrderVersionsRepository : IForeignOrderVersionsRepository
    {
        /// <summary>
        /// Returns true if the order has at least one linked document with bufor = 0 and no row in
        /// ForeignOrdersVersions_AdvanceInvoice. The left join plus 'ver.DkId is null' keeps only
        /// unmatched documents, and TOP 1 stops at the first.
        /// </summary>
        public bool AnyNotRelatedToVersionAdvanceInvoices(int foreignOrderId)
        {
            using (TradeDbContext entities = new TradeDbContext())
            {
                var test = entities.Database.SqlQuery<int>(@"select TOP 1 1 as ok
                        from HM.ZO zo
                        inner join HM.ZZ zz on zz.typ = 157 AND zz.id1 = zo.Id AND zz.baza1 = 45
                        inner join HM.DK dk on dk.id = zz.id2 AND zz.baza2 = 16 and dk.bufor = 0
                        left join hm.ForeignOrdersVersions_AdvanceInvoice ver on ver.DkId = dk.id
                        where zo.Id = @foreignOrderId and ver.DkId is null",
                            new SqlParameter("foreignOrderId", System.Data.SqlDbType.Int)
                            {
                                Value = foreignOrderId
                            })
                        .ToList();

                return test.Any();
            }
        }

        /// <summary>
        /// Executes the stored procedure with the order id and the current login's user id. Returns
        /// the first integer it yields, or 0 when it yields no rows.
        /// </summary>
        public int CreateForeignOrderVersion(int foreignOrderId)
        {
            using (TradeDbContext entities = new TradeDbContext())
            {
                return entities.Database.SqlQuery<int>(@"exec hm.ForeignOrdersVersions_Create @docId, @userId",
                            new SqlParameter("docId", System.Data.SqlDbType.Int)
                            {
                                Value = foreignOrderId
                            },
                            new SqlParameter("userId", System.Data.SqlDbType.Int)
                            {
                                Value = CurrentLoginData.UserId.IntId
                            })
                        .ToList()
                        .FirstOrDefault();
            }
        }
    }
}
