using System;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Common;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Start;
using PrilaDex.Manufacturing.UI;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>The manufacturing start: the log-on, the session it opens and the menu Main builds on it.</summary>
    public class ManufacturingStartTests
    {
        [Fact]
        public void StartOpensTheUsersSessionAndMainBuildsHisMenu()
        {
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);

            // The log-on asks SQL Server, which is not here: it is refused and no session is opened.
            Assert.True(ManufacturingStart.LogOn("Admin", "", true, out var refused).Error);
            Assert.Null(refused);

            // Behind the log-on: the user sees his own departments (saving plan and order types reads
            // system settings from SQL Server, so they stay empty here).
            var uow = new UnitOfWork(XpoDefault.DataLayer);
            var department = new ProductionDepartment(uow) { Code = "W1", Name = "Wydział 1" };
            var other = new ProductionDepartment(uow) { Code = "W2", Name = "Wydział 2" };
            new ProductionUserDepartment(uow) { User = 7, Department = department };
            new ProductionUserDepartment(uow) { User = 8, Department = other };
            uow.CommitChanges();

            // The session takes the workstation's lock, whose row SQL Server (not here) does not give: no
            // lock id is kept; its check starts the trade program's link, which ends at the missing
            // automation server: OpenFirm finds no application and marks no process.
            var integration = GlobalIntegration.IntegrationService;
            integration.HMIProcessId = null;
            integration.AppSysLockId = 12;
            var session = ManufacturingStart.OpenSession(new CIdentifier(7), "jan", false, true);
            Assert.Equal(0, integration.AppSysLockId);
            Assert.Equal((int?)0, integration.HMIProcessId);
            Assert.False(integration.IsIntegrationWorking);
            Assert.Same(session, Globals.BISession);
            Assert.Same(session, UIGlobals.UISession);
            var user = session.UserInfo.CurrentUserData;
            Assert.Equal(new[] { department.ID }, user.DepartmentIDList);
            Assert.Empty(user.PlanTypeIDList);
            Assert.NotNull(session.Parameters.ScheduleSettings);

            string[] Groups(bool admin)
            {
                var s = ManufacturingStart.OpenSession(new CIdentifier(7), "jan", admin, true);
                using (var form = ManufacturingStart.CreateMainForm(s, out Main module))
                {
                    Assert.Same(module, UIGlobals.ManufactureMain);
                    return module.NavBarObject.Groups.Cast<NavBarGroup>().Select(g => g.Caption).ToArray();
                }
            }
            // The settings are the administrator's.
            Assert.Equal(new[] { "Technologie", "Zlecenia", "Planowanie", "Kartoteki", "Raporty" }, Groups(false));
            Assert.Equal(new[] { "Technologie", "Zlecenia", "Planowanie", "Kartoteki", "Raporty", "Ustawienia" }, Groups(true));
        }
    }
}
