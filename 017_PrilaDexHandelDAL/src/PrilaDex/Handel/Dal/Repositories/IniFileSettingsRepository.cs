/*
 * Reads per-form switches from the HM.INIFILE table of the trade database to decide whether a form
 * uses metadata as new forms. Each call creates and disposes its own context from the injected
 * factory and runs a parameterized query keyed by file, section and form name. Only the text "1"
 * counts as enabled.
 */
using PrilaDex.Handel.Interfaces.Repositories;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class IniFileSettingsRepository : IIniFileSettingsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        public IniFileSettingsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        /// <summary>
        /// UseMetadataAsNewForms - int value from INIFILE table
        /// </summary>
        public bool UseMetadataAsNewForms(string formName)
        {
            string plik = "FIRMA.HM";
            string sekcja = "Nowa architektura";

            using (var ctx = tradeDbContextFactory.Create())
            {
                var query = ctx.Database.SqlQuery<string>("Select napis from HM.INIFILE where plik = @p0 and sekcja = @p1 and klucz = @p2",
                   new SqlParameter("p0", plik),
                   new SqlParameter("p1", sekcja),
                   new SqlParameter("p2", formName));
                // Only the first matching row counts; no row or empty text falls through to false.
                string value = query.FirstOrDefault();
                if (!string.IsNullOrEmpty(value))
                {
                    // Any other text, such as "0" or "true", yields false.
                    return value == "1";
                }
            }
            return false;
        }

        /// <summary>
        /// UseMetadataAsNewForms - int value from INIFILE table
        /// </summary>
        public bool UseMetadataAsNewFormsForSaleDocument()
        {
            // A fixed key is looked up for sale documents.
            string formName = "Dokumenty sprzedażowe";
            return UseMetadataAsNewForms(formName);
        }
    }
}
