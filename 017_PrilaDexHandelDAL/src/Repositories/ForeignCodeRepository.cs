/*
 * Reads and inserts foreign codes, which are rows of type 32 that link a code to a product and a
 * contractor. Every lookup filters on Type == 32 and returns a field of the first match, or null
 * when none exists. InsertForeignCode calls Validate first, and Validate itself runs two of the
 * lookups, so one insert can open up to three contexts. Each method creates its own TradeDbContext
 * directly and disposes it.
 */
using System.Data;
using System.Linq;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Data.SqlClient;
using System.Data.Entity;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class ForeignCodeRepository : IForeignCodeRepository
    {
        public int? FindForeignCodeId(int productId, int contractorId)
        {
            using (var handelDbContext = new TradeDbContext())
            {
                // AsNoTracking is used because the entity is only read for its Id.
                var uz = handelDbContext.ForeignCodes.AsNoTracking().FirstOrDefault(c => c.Type == 32 && c.ProductId == productId && c.ContractorId == contractorId);
                return uz?.Id;
            }
        }

        public string FindForeignCode(int productId, int contractorId)
        {
            using (var handelDbContext = new TradeDbContext())
            {
                var uz = handelDbContext.ForeignCodes.FirstOrDefault(c => c.Type == 32 && c.ProductId == productId && c.ContractorId == contractorId);
                return uz?.Code;
            }
        }

        public int? FindProductId(int foreinCodeId)
        {
            using (var handelDbContext = new TradeDbContext())
            {
                var uz = handelDbContext.ForeignCodes.AsNoTracking().FirstOrDefault(c => c.Type == 32 && c.Id == foreinCodeId);
                return uz?.ProductId;
            }
        }

        public int? FindProductId(string foreinCode, int contractorId)
        {
            using (var handelDbContext = new TradeDbContext())
            {
                var uz = handelDbContext.ForeignCodes.FirstOrDefault(c => c.Type == 32 && c.Code == foreinCode && c.ContractorId == contractorId);
                return uz?.ProductId;
            }
        }

        /// <summary>
        /// Rejects non-positive ids and empty codes or codes longer than 40 characters. It also
        /// rejects a product and contractor pair that already has a code, and a code this
        /// contractor already uses for any product. Rows added through InsertForeignCode therefore
        /// give each pair one code and each contractor code one product.
        /// </summary>
        private bool Validate(int productId, int contractorId, string code)
        {
            if (productId <= 0 || contractorId <= 0)
                return false;

            if (string.IsNullOrEmpty(code))
                return false;

            if (code.Length > 40)
                return false;

            if (FindForeignCodeId(productId, contractorId) != null)
                return false;

            if (FindProductId(code, contractorId) != null)
                return false;

            return true;
        }

        public bool InsertForeignCode(string foreignCode, int productId, int contractorId)
        {
            if (!Validate(productId, contractorId, foreignCode))
                return false;

            using (var handelDbContext = new TradeDbContext())
            {
                // The raw INSERT writes typ 32 so the lookups above find the row: idkh takes the
                // contractor, iduz the product and kodobcy the code, and the remaining columns get
                // zeros or an empty string.
                handelDbContext.Database.ExecuteSqlCommand(
                    "INSERT HM.UZ (flag, subtyp, typ, idkh, kodobcy, bazauz, iduz, wart, cena, waluta) VALUES (0, 0, 32, @contractorId, @foreignCode, 0, @productId, 0, 0, '')",
                    new SqlParameter("@contractorId", SqlDbType.Int) { Value = contractorId },
                    new SqlParameter("@foreignCode", SqlDbType.VarChar) { Value = foreignCode },
                    new SqlParameter("@productId", SqlDbType.Int) { Value = productId });
                // false comes only from Validate; once the command has run, the result is true.
                return true;
            }
        }
    }
}
