/*
 * Reads AmBasicReport rows and report content from the trade database through raw SQL on the
 * context. Report lists come from the HM.GetAmBasicReports procedure for a catalog path. The
 * menu-number overload first asks the navigator for that path and then delegates. Content is the
 * dane column of HM.PR, looked up by id or by skrot. Every call creates and disposes its own
 * context and passes its input as a SQL parameter.
 */
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO.Reports;
using PrilaDex.Handel.Interfaces.Repositories.Reports;
using PrilaDex.Handel.Interfaces.HmfInterop;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class AmBasicReportsRepository : IAmBasicReportsRepository
    {
        private readonly ITradeDbContextFactory _tradeDbContextFactory;
        private readonly IHmfNavigator _hmfNavigator;

        public AmBasicReportsRepository(ITradeDbContextFactory tradeDbContextFactory, IHmfNavigator hmfNavigator)
        {
            _tradeDbContextFactory = tradeDbContextFactory;
            _hmfNavigator = hmfNavigator;
        }

        public IList<AmBasicReport> GetAll(string catalogPath)
        {
            using (ITradeDbContext tradeDbContext = _tradeDbContextFactory.Create())
            {
                // ToList materializes the rows inside the using block, before the context is
                // disposed.
                return
                    tradeDbContext.Database.SqlQuery<AmBasicReport>("[HM].[GetAmBasicReports] @catalogPath",
                        new SqlParameter("catalogPath", SqlDbType.Text) { Value = catalogPath }).ToList();
            }
        }

        /// <summary>
        /// The navigator's path is passed on unchanged to the string overload.
        /// </summary>
        public IList<AmBasicReport> GetAll(int catalogReportMenu)
        {
            var catalogReportPath = _hmfNavigator.GetReportCatalogPath(catalogReportMenu);
            return GetAll(catalogReportPath);
        }

        public string GetReportData(int reportId)
        {
            using (ITradeDbContext tradeDbContext = _tradeDbContextFactory.Create())
            {
                // FirstOrDefault gives null when no row matches and only the first value when
                // several do.
                return tradeDbContext.Database
                    .SqlQuery<string>("select [dane] from [HM].[PR] where [id]=@reportId", new SqlParameter("reportId", SqlDbType.Int) { Value = reportId }).FirstOrDefault();
            }
        }

        public string GetReportData(string reportName)
        {
            using (ITradeDbContext tradeDbContext = _tradeDbContextFactory.Create())
            {
                return tradeDbContext.Database
                    .SqlQuery<string>("select [dane] from [HM].[PR] where [skrot]=@reportName", new SqlParameter("reportName", SqlDbType.VarChar) { Value = reportName }).FirstOrDefault();
            }
        }

    }
}
