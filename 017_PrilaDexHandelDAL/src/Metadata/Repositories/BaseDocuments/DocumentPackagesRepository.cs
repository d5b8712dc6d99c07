using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System.Data.SqlClient;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class DocumentPackagesRepository : IDocumentPackagesRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public DocumentPackagesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// Metoda służy do aktualizacji informacji o pakietach na podstawie id dokumentu. 
        /// Wyliczane są również ilości pakietów na pozycjach dokumentu.
        /// </summary>
        public void UpdateDocumentPackages(int docId)
        {
            using (var tradeDbContext = _tradeDbContextFactory.Create())
            {
                // The placeholder must match the parameter name built from nameof(docId), which is
                // "docId".
                var sql = "exec HM.RecalculateSaleDocumentPackages @docId;";

                var id = new SqlParameter(nameof(docId), docId);

                // Runs the procedure in the context's own connection and transaction handling.
                // Nothing is returned to the caller.
                tradeDbContext.Database.ExecuteSqlCommand(sql, id);
            }
        }
    }
}
