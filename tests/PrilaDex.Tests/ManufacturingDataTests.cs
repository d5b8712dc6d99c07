using System;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Start;
using PrilaDex.Manufacturing.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Manufacturing's persistent classes kept through XPO, queried by the windows that read them.</summary>
    public class ManufacturingDataTests
    {
        [Fact]
        public void ReportsListShowsVisibleReportsOfTheMenuBySequence()
        {
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);
            ManufacturingStart.OpenSession(new CIdentifier(7), "jan", false, true);
            using (var uow = new UnitOfWork(XpoDefault.DataLayer))
            {
                var menu = uow.GetObjectByKey<ProductionSysMenu>(130);
                var other = uow.GetObjectByKey<ProductionSysMenu>(131);
                new ProductionSysReport(uow) { Menu = menu, ReportName = "B", Sequence = 2, Visible = true };
                new ProductionSysReport(uow) { Menu = menu, ReportName = "A", Sequence = 1, Visible = true };
                new ProductionSysReport(uow) { Menu = menu, ReportName = "Hidden", Sequence = 0, Visible = false };
                var foreign = new ProductionSysReport(uow) { ReportName = "Other", Sequence = 0, Visible = true };
                other.ProductionSysReports.Add(foreign);
                Assert.Same(other, foreign.Menu);
                uow.CommitChanges();
            }
            // As Main opens the reports entry of the menu: the list of that menu's reports.
            using (var form = new frmReportsList("130"))
            {
                Assert.Equal("Lista raportów - Zlecenia", form.Text);
                form.DoLoadObject();
                Assert.Equal(new[] { "A", "B" }, ((XPCollection<ProductionSysReport>)form.grdReports.DataSource).Select(r => r.ReportName));
            }
        }
    }
}
