using System.Data;
using System.Data.SqlClient;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;

namespace PrilaDex.Handel.Dal.Metadata.Repositories.BaseDocuments
{
    public class AdvanceInvoiceSettlementPositionsRepository : IAdvanceInvoiceSettlementPositionsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        /// <summary> Konstruktor. </summary>
        public AdvanceInvoiceSettlementPositionsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }
        /// <summary>
        /// Metoda służy do aktualizowania informacji na temat rozliczeń zaliczek na fakturze. 
        /// Proces ustal, które cześci zaliczki zostały rozliczone na fakturze i zapisuje pozycje rabatu oraz wartość rozliczoną.
        /// </summary>
        public void UpdateAdvanceInvoiceSettlementPositions(string docXml, DataTable positionsTable)
        {
            using (var tradeDbContext = this.tradeDbContextFactory.Create())
            {
                // Placeholder names must equal the nameof values below, "docXml" and
                // "positionsTable". SQL Server parameter names are not case sensitive, so @docXML
                // still binds.
                var sql = @"exec HM.UpdateAdvanceInvoiceSettlementPositions @docXML, @positionsTable;";
                var docIdParam = new SqlParameter(nameof(docXml), docXml);
                // A DataTable passed as a table-valued parameter needs TypeName. Its columns must
                // match HM.DocumentTablePositionsType in order and type.
                var tableParam = new SqlParameter(nameof(positionsTable), positionsTable)
                {
                    TypeName = "HM.DocumentTablePositionsType"
                };
                tradeDbContext.Database.ExecuteSqlCommand(sql, docIdParam, tableParam);
            }
        }
    }
}
