/*
 * Runs the manufacturing core's jobs against a fresh SQL Server database for each test. The
 * constructor connects to a uniquely named database and opens a user session; the tests then cover
 * record locks, typed settings, plans, order cancelling, the worker lookup, report preview and
 * compiled form scripts. Rows go either through the session's DBSystemSession or through separate
 * UnitOfWork objects on XpoDefault.DataLayer. The separate ones write rows as another workstation
 * would, or read back what is stored. Connect must succeed before OpenSession, and every test runs
 * after that setup.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Application;
using PrilaDex.Manufacturing.Core.BaseObjects;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Printing;
using PrilaDex.Manufacturing.Core.Scripting;
using PrilaDex.Manufacturing.Core.Services;
using PrilaDex.Manufacturing.Core.Services.Scripting;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Start;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.Printing;
using Prism.Unity;
using Symfonia.Common.Defs;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>008's jobs on the session the manufacturing start opens: record locks, settings, plans, orders, report preview, worker lookup, the forms' user scripts.</summary>
    public class ManufacturingCoreJobsTests
    {
        /// <summary>
        /// The session every test uses. xUnit builds a new class instance per test, so each test
        /// gets its own session and database.
        /// </summary>
        readonly UISessionData session;

        public ManufacturingCoreJobsTests()
        {
            // A GUID-based name gives each test its own empty database on the local server.
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);
            // Appending Connect Timeout=1 makes connections through this string give up after one
            // second instead of the SqlClient default.
            PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString += ";Connect Timeout=1";
            // Opened only after the assertion above has shown that Connect succeeded.
            session = ManufacturingStart.OpenSession(new CIdentifier(7), "jan", true, true);
        }

        /// <summary>
        /// Writes a lock row through its own UnitOfWork with another workstation and user id 8, so
        /// Globals sees it as a lock held by someone else.
        /// </summary>
        static void LockOfAnotherComputer(string objectName, string keyValue)
        {
            var uow = new UnitOfWork(XpoDefault.DataLayer);
            var l = new ProductionSysDataLock(uow) { WorkstationID = "1\\H2\\ewa", UserID = 8 };
            l.SysLocksKey.ObjectName = objectName;
            l.SysLocksKey.KeyValue = keyValue;
            uow.CommitChanges();
        }

        /// <summary>
        /// Reads all stored locks through a new UnitOfWork and returns them as sorted
        /// "ObjectName/KeyValue" strings, so the assertions do not depend on row order.
        /// </summary>
        static string[] Locks() => new XPCollection<ProductionSysDataLock>(new UnitOfWork(XpoDefault.DataLayer))
            .Select(l => l.SysLocksKey.ObjectName + "/" + l.SysLocksKey.KeyValue).OrderBy(s => s).ToArray();

        [Fact]
        public void RecordLockLetsOnlyItsHolderInAndUnLockReleasesOnlyHisOwn()
        {
            LockOfAnotherComputer("ProductionOrder", "13");
            // Taking the same key twice succeeds: the holder may lock again what it already holds.
            Assert.True(Globals.Lock("ProductionOrder", "12"));
            Assert.True(Globals.Lock("ProductionOrder", "12"));
            Assert.True(Globals.Lock("ProductionReceipt", "5"));
            // After the successful locks ErrorMessage is empty, so any later text comes from the
            // refused lock.
            Assert.Equal("", Globals.ErrorMessage);

            // Key 13 is held by the other workstation, so the lock is refused and the message
            // names user 8.
            Assert.False(Globals.Lock("ProductionOrder", "13"));
            Assert.Contains("Dane zablokowane przez użytkownika '8'", Globals.ErrorMessage);
            // CheckLockExists reports a lock whoever holds it; key 14 has none.
            Assert.True(Globals.CheckLockExists("ProductionOrder", "13"));
            Assert.False(Globals.CheckLockExists("ProductionOrder", "14"));

            // Unlocking by object name releases only this user's ProductionOrder locks: key 12
            // goes, while the other user's 13 and the ProductionReceipt lock stay.
            Assert.True(Globals.UnLock("ProductionOrder"));
            Assert.Equal(new[] { "ProductionOrder/13", "ProductionReceipt/5" }, Locks());
            // Without an argument all of this user's locks go, and the other user's lock is still
            // left.
            Assert.True(Globals.UnLock());
            Assert.Equal(new[] { "ProductionOrder/13" }, Locks());
        }

        [Fact]
        public void SettingsAreSavedAndReadBackByTheirType()
        {
            // Each row declares its type, BOOLEAN or Integer (the two written in different case),
            // and that type sets how its value is read back.
            new ProductionSysSettings(session.DBSystemSession) { SettingID = "ORDER_AUTONUMBER", Type = "BOOLEAN", SettingValue = "0" };
            new ProductionSysSettings(session.DBSystemSession) { SettingID = "ORDER_DAYS", Type = "Integer", SettingValue = "3" };
            session.DBSystemSession.CommitChanges();

            // Values are written through the static ApplicationParameters and read through
            // session.Parameters after RefreshSettings, so the reads see what was just written.
            ApplicationParameters.SetParameterValue("ORDER_AUTONUMBER", "1");
            ApplicationParameters.SetParameterValue("ORDER_DAYS", 14);
            ApplicationParameters.SetParameterValue("ORDER_NOTE", "x");
            session.Parameters.RefreshSettings();

            // The BOOLEAN setting's stored "1" reads back as true, and the Integer setting as the
            // int 14.
            Assert.Equal(true, session.Parameters.ParameterValue("ORDER_AUTONUMBER"));
            Assert.Equal(14, session.Parameters.ParameterValue("ORDER_DAYS"));
            // An unknown setting is added as a new row.
            Assert.Equal("x", ((ProductionSysSettings)session.DBSystemSession.GetObjectByKey(typeof(ProductionSysSettings), "ORDER_NOTE")).SettingValue);
            // Asking for a setting with no row throws a SystemException whose message ends with
            // the setting's id.
            var e = Assert.Throws<SystemException>(() => session.Parameters.ParameterValue("ORDER_MISSING"));
            Assert.Equal("Błąd odczytu ustawień: ORDER_MISSING", e.Message);
        }

        [Fact]
        public void DeletingAPlanOrCardThatIsNotStoredIsRefused()
        {
            // As the plan and card lists delete the selected row: one deleted meanwhile.
            Assert.StartsWith("Nie można odczytać wskazanego planu!", Assert.Throws<ValidationError>(() => Planning.DeletePlan(404)).Message);
            // The same refusal holds for a technology card, and the empty Locks afterwards shows
            // neither attempt left a lock behind.
            Assert.StartsWith("Nie można odczytać wskazanej technologii!", Assert.Throws<ValidationError>(() => Receipt.DeleteReceipt(404)).Message);
            Assert.Empty(Locks());
        }

        [Fact]
        public void PlanTakesManualDemandsWithItsTypesDueDateAndPriority()
        {
            var plan = new ProductionPlan(session.DBSystemSession);
            // The start of the planning settings MAIN: the next day.
            Assert.Equal(DateTime.Today.AddDays(1), plan.StartDate);
            // Two bare items, neither with a technology card.
            var item = new ProductionInventoryItem(session.DBSystemSession);
            var other = new ProductionInventoryItem(session.DBSystemSession);
            // Without a plan type AddProduct throws and Validate fails with a message, so the type
            // must be set before any demand is added.
            Assert.Throws<ValidationError>(() => plan.AddProduct(item, 5));
            Assert.False(plan.Validate());
            Assert.Equal("Brak typu planu!", plan.ValidationMessage);

            // The plan type sets the defaults of manual demands: EndOfMonth for their due date and
            // Normal for their priority.
            plan.PlanType = new ProductionPlanType(session.DBSystemSession) { DueDateOther = PlanningDefaultDueDate.EndOfMonth, ManualItemPriority = PlanningPriority.Normal };
            plan.AddProduct(item, 5);
            plan.AddProduct(other, 2.5m);

            // Sorted by LP, which numbers the demands 1 and 2 in the order AddProduct was called.
            var demands = plan.ProductionPlanDemands.Cast<ProductionPlanDemand>().OrderBy(d => d.LP).ToList();
            Assert.Equal(new[] { 1, 2 }, demands.Select(d => d.LP));
            Assert.Equal(new[] { item, other }, demands.Select(d => d.Item));
            Assert.Equal(new[] { 5m, 2.5m }, demands.Select(d => d.QTYRequired));
            // The expected due date is the last day of StartDate's month, built with DaysInMonth
            // so it holds for any month length.
            var endOfMonth = new DateTime(plan.StartDate.Year, plan.StartDate.Month, DateTime.DaysInMonth(plan.StartDate.Year, plan.StartDate.Month));
            Assert.All(demands, d => Assert.Equal(endOfMonth, d.DueDate));
            Assert.All(demands, d => Assert.Equal(PlanningPriority.Normal, d.Priority));
            Assert.True(plan.Validate());
            // Neither item has a technology card, so the demand cannot be planned.
            Assert.False(plan.CheckDemand());
        }

        [Fact]
        public void CancelOrderRefusesAClosedOrderAndOneWithProductionStockDocuments()
        {
            // As the order window and list cancel an order not saved yet (ID 0).
            var closed = new ProductionOrder(session.DBSystemSession) { OrderStatus = ProductionOrderStatus.Closed };
            // A closed order cannot be cancelled; CancelOrder returns false and leaves its reason
            // in ValidationMessage.
            Assert.False(closed.CancelOrder());
            Assert.Equal("Nie można anulować zamkniętego zlecenia!", closed.ValidationMessage);

            var uow = new UnitOfWork(XpoDefault.DataLayer);
            // Commits, through its own UnitOfWork, an HM_MG row with ProductionOrderID 0 and
            // IsProductionTrash set, plus one HM_MZ row under it with ilosc -2. ID 0 matches the
            // unsaved order below.
            var trash = new HM_MG(uow) { ProductionOrderID = 0, IsProductionTrash = true };
            new HM_MZ(uow) { super = trash, ilosc = -2 };
            uow.CommitChanges();
            var open = new ProductionOrder(session.DBSystemSession) { OrderStatus = ProductionOrderStatus.Open };
            // An open order with such stored rows is refused, and its status stays Open.
            Assert.False(open.CancelOrder());
            Assert.Equal("Nie można anuluować zlecenia, do zlecenia powstały dokumenty magazynowe!", open.ValidationMessage);
            Assert.Equal(ProductionOrderStatus.Open, open.OrderStatus);
        }

        [Fact]
        public void WorkerLookupListsActiveWorkersFirstByName()
        {
            // Two active workers and one inactive one are created out of name order and committed.
            new ProductionWorker(session.DBSystemSession) { Code = "P3", Name = "Zofia" };
            new ProductionWorker(session.DBSystemSession) { Code = "P1", Name = "Adam", IsActive = false };
            var anna = new ProductionWorker(session.DBSystemSession) { Code = "P2", Name = "Anna" };
            session.DBSystemSession.CommitChanges();

            // As the planning report fills its worker choice.
            var workers = new LookUpEdit();
            workers.Properties.DataSource = PrilaDex.Manufacturing.Core.Services.Manufacture.GetWorkers(session.DBSystemSession);
            workers.Properties.ValueMember = "ID";
            WorkerService.DisplayStylesWorkerList(workers.Properties);
            // The list read back from DataSource puts the active workers first, sorted by name,
            // and the inactive one last.
            var listed = (XPCollection<ProductionWorker>)workers.Properties.DataSource;
            Assert.Equal(new[] { "Anna", "Zofia", "Adam" }, listed.Select(w => w.Name));
            // Setting EditValue to an ID works because ValueMember is ID.
            workers.EditValue = anna.ID;
            Assert.Equal(anna.ID, workers.EditValue);
        }

        [Fact]
        public void ReportPreviewHoldsTheChosenCriteriaAndAnUnknownReportIsRefused()
        {
            // One visible report with one external query whose SQL holds the #DATE# placeholder,
            // matching the DATE criterion's FieldID.
            var report = new ProductionSysReport(session.DBSystemSession) { ReportName = "Zlecenia.repx", Caption = "Zlecenia", Visible = true };
            report.ProductionSysReportQueries.Add(new ProductionSysReportQuery(session.DBSystemSession) { TableName = "Orders", SQLQuery = "select * from ext where d >= #DATE#", IsExternal = true });
            session.DBSystemSession.CommitChanges();

            // As the reports list previews the selected report with the criteria the user chose.
            var criteria = new List<ReportParameters>
            {
                new ReportParameters { FieldID = "DATE", Caption = "Od dnia", Value = "'2026-12-01'", DateTime = "2026-12-01", Type = ReportParameters.ParameterType.Date },
                new ReportParameters { FieldID = "SITE", Caption = "Magazyn", Value = "MG1", Type = ReportParameters.ParameterType.Option },
            };
            using (var reporting = new Reporting(PrintType.PrintTypeReports, session.DBSystemSession))
            {
                // The report is looked up by its ID as text, and the criteria come back as rows of
                // tblsysParams in the output data set.
                reporting.GeneratePreview(report.ID.ToString(), report.Caption, criteria, out var data);
                Assert.Equal("Zlecenia.repx", reporting.ReportName);
                var shown = data.Tables["tblsysParams"].Rows.Cast<System.Data.DataRow>().Select(r => r["ParamName"] + "=" + r["ParamVal"]);
                // Each row pairs a criterion's Caption with its shown value. For the date
                // criterion that is the unquoted DateTime text, not the quoted Value; for the
                // option it is its Value.
                Assert.Equal(new[] { "Od dnia=2026-12-01", "Magazyn=MG1" }, shown);
                Assert.Equal("Zlecenia", reporting.Preview.Text);

                // An ID with no stored report throws a plain Exception.
                Assert.Equal("Brak definicji raportu!", Assert.Throws<Exception>(() => reporting.GeneratePreview("404", "?", criteria, out _)).Message);
            }
        }

        [Fact]
        public void FormScriptIsCompiledFromTheStoredSourceAndABrokenOneGivesNone()
        {
            // As the tools and item group windows take their scripts: the providers from the session's container.
            var container = session.ServiceContainer.Container.GetContainer();
            // The scripting service and the script providers come from the same container, so a
            // script stored through the one is read by the other.
            var scripting = container.Resolve<IScriptingService>();
            // Nothing is stored yet, so GetScript gives null rather than a default script.
            Assert.Null(container.Resolve<ScriptProvider<IToolsScript>>().GetScript(new ProductionToolsScriptBuilder()));

            var builder = new ProductionToolsScriptBuilder { EditableBody = "public void FormLoaded(object form) { ((List<string>)form).Add(\"loaded\"); }\npublic void FormClosed(object form) { }" };
            // AddScriptToDatabase returns a nonzero value when the script is stored.
            Assert.NotEqual(0, scripting.AddScriptToDatabase<IToolsScript>(builder, false));
            // A new, empty builder is passed, so the script that runs is compiled from the stored
            // source, not from the builder that held the body.
            var script = container.Resolve<ScriptProvider<IToolsScript>>().GetScript(new ProductionToolsScriptBuilder());
            var shown = new List<string>();
            // The compiled script runs against the list passed as the form and adds its mark.
            script.FormLoaded(shown);
            Assert.Equal(new[] { "loaded" }, shown);

            var broken = new ProductionItemGroupsScriptBuilder { EditableBody = "public void FormLoaded(object form) { int x = ; }" };
            // A body that does not compile is saved without checking the result. Reading it back
            // gives null instead of an exception.
            scripting.AddScriptToDatabase<IItemGroupsScript>(broken, false);
            Assert.Null(container.Resolve<ScriptProvider<IItemGroupsScript>>().GetScript(new ProductionItemGroupsScriptBuilder()));
        }
    }
}
