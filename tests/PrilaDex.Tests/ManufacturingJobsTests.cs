/*
 * Drives the manufacturing program's windows as a user would. Each test instance creates a fresh
 * database, opens a session and the main window, opens windows by clicking Main's navigation
 * entries, and presses ribbon buttons by their ButtonID. A timer closes every modal dialog the
 * windows raise and keeps its text in messages, so tests assert on what the user would have read.
 * Stored state is checked through separate UnitOfWork objects, apart from the windows' own. The
 * constructor connects before the session and main form are made, and Dispose stops the timer
 * before disposing the form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraNavBar;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.SystemObjects;
using PrilaDex.Manufacturing.Resources;
using PrilaDex.Manufacturing.Start;
using PrilaDex.Manufacturing.UI;
using PrilaDex.Manufacturing.UI.Navigation;
using PrilaDex.Manufacturing.UI.UIDictionaries;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>020's jobs as the manufacturing start reaches them: an entry of Main's menu clicked in the main window.</summary>
    public class ManufacturingJobsTests : IDisposable
    {
        /// <summary>
        /// The shown main window; module is the Main instance CreateMainForm gives out with it.
        /// </summary>
        readonly Form mainForm;
        readonly Main module;
        /// <summary>
        /// Texts of the dialogs the timer has closed, in the order they were closed.
        /// </summary>
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread whenever the tests pump
        /// messages with DoEvents or a dialog's modal loop runs.
        /// </summary>
        readonly Timer dialogCloser = new Timer { Interval = 100 };

        public ManufacturingJobsTests()
        {
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);
            PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString += ";Connect Timeout=1";
            // The session is opened and passed straight to CreateMainForm, which also gives out
            // the Main module the helpers navigate.
            mainForm = ManufacturingStart.CreateMainForm(ManufacturingStart.OpenSession(new CIdentifier(7), "jan", true, true), out module);
            mainForm.Show();
            // A message the window shows is read and closed, as its user would.
            dialogCloser.Tick += (s, e) =>
            {
                // Modal forms are copied into an array first, because closing one changes
                // OpenForms while it is being walked.
                foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    // Mono's message box draws its text (its field msgbox_text); other dialogs hold it in controls.
                    messages.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? Texts(f));
                    // Closing the dialog ends its modal loop, so the code that showed it carries
                    // on.
                    f.Close();
                }
            };
            dialogCloser.Start();
        }

        public void Dispose()
        {
            // The timer is disposed first, so no tick runs against a disposed window.
            dialogCloser.Dispose();
            mainForm.Dispose();
        }

        /// <summary>
        /// Joins a control's Text with the texts of all its children, depth first, separated by
        /// spaces and trimmed.
        /// </summary>
        static string Texts(Control c) => (c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Texts))).Trim();

        /// <summary>
        /// A new UnitOfWork on the default data layer reads only what was committed, not the
        /// windows' unsaved objects.
        /// </summary>
        static UnitOfWork Store() => new UnitOfWork(XpoDefault.DataLayer);

        [Fact]
        public void ToolsDictionarySavesNewToolsAndCancelDropsTheUnsaved()
        {
            var tools = Open<UITools>("CARDS_TOOLS");
            // New appends a row at the end of DataSourceCollection, which the test then fills in.
            Click(tools.RibbonControlDoc, ButtonID.New);
            var tool = (ProductionTool)tools.DataSourceCollection.Cast<object>().Last();
            tool.Code = "N1";
            tool.Name = "Nóż";
            Click(tools.RibbonControlDoc, ButtonID.Save);

            Click(tools.RibbonControlDoc, ButtonID.New);
            ((ProductionTool)tools.DataSourceCollection.Cast<object>().Last()).Code = "W2";
            // Cancel drops the unsaved second row: only N1 is stored, and the window's collection
            // is back to one row.
            Click(tools.RibbonControlDoc, ButtonID.Cancel);

            Assert.Equal(new[] { "N1" }, new XPCollection<ProductionTool>(Store()).Select(t => t.Code));
            Assert.Equal(1, tools.DataSourceCollection.Count);
            Assert.Empty(messages);
        }

        [Fact]
        public void EachReportsEntryListsTheVisibleReportsOfItsOwnMenuBySequence()
        {
            // Rows are committed through a separate UnitOfWork before the lists are opened, so
            // each list reads them on load.
            using (var uow = Store())
            {
                var costs = uow.Query<ProductionSysMenu>().Single(m => m.Code == "REPORTS_MANUFACTURE_COSTS");
                var orders = uow.Query<ProductionSysMenu>().Single(m => m.Code == "REPORTS_MANUFACTURE_ORDERS");
                // Two visible reports under the costs menu with Sequence 2 and 1, one hidden
                // report, and under the orders menu one report with a single criterion.
                new ProductionSysReport(uow) { Menu = costs, ReportName = "Koszt zlecenia", Sequence = 2, Visible = true };
                new ProductionSysReport(uow) { Menu = costs, ReportName = "Koszt materiałów", Sequence = 1, Visible = true };
                new ProductionSysReport(uow) { Menu = costs, ReportName = "Ukryty", Sequence = 0, Visible = false };
                var open = new ProductionSysReport(uow) { Menu = orders, ReportName = "Zlecenia otwarte", Sequence = 1, Visible = true };
                new ProductionSysReportCriteria(uow) { Report = open, Field = "Numer", Caption = "Numer", FieldType = 'T', Sequence = 1 };
                uow.CommitChanges();
            }

            var costsList = Open<frmReportsList>("REPORTS_MANUFACTURE_COSTS");
            Assert.Equal("Lista raportów - Koszty", costsList.Text);
            // The hidden report is left out, and the two visible ones come in Sequence order, 1
            // before 2.
            Assert.Equal(new[] { "Koszt materiałów", "Koszt zlecenia" }, costsList.xcReports.Select(r => r.ReportName));
            var ordersList = Open<frmReportsList>("REPORTS_MANUFACTURE_ORDERS");
            Assert.Equal(new[] { "Zlecenia otwarte" }, ordersList.xcReports.Select(r => r.ReportName));
            // The orders report's single criterion fills its parameter area with two controls.
            Assert.Equal(2, ordersList.ParametersDisplayArea.Controls.Count);
            // Each menu entry opened its own document tab.
            Assert.Equal(2, module.DocumentView.Documents.Count);

            // Back on the first list's tab, the report focused there is the one whose criteria are asked for.
            module.DocumentView.ActivateDocument(costsList);
            // DoEvents lets the activation be handled before the focused row is set.
            System.Windows.Forms.Application.DoEvents();
            // Row handle 1 is the second row, the report with Sequence 2.
            costsList.gvReports.FocusedRowHandle = 1;
            Assert.Equal("Koszt zlecenia", costsList._report.ReportName);

            // The only report of the other list hidden (as Remove does) and the list loaded again: no row
            // is left to focus, so no report is read and no parameters are shown.
            ordersList.xcReports[0].Visible = false;
            ordersList.uow.CommitChanges();
            // After the only report is hidden and committed, DoLoadObject reloads the list, which
            // now has no rows.
            ordersList.DoLoadObject();
            Assert.Equal(0, ordersList.gvReports.RowCount);
            Assert.Empty(ordersList.ParametersDisplayArea.Controls);
            Assert.Empty(messages);
        }

        [Fact]
        public void NewPlanWindowOpensOnANewPlanAndRefusesDemandsBeforeItsType()
        {
            // The plan is loaded and bound, and the window's Load handler hides the operation columns
            // of the structure tree; the materials' binding then reads its work precision from SQL Server.
            var plan = Open<frmPlanning>("PLANNING_NEW");
            // The window's main object is a new ProductionPlan not yet stored in its UnitOfWork.
            Assert.True(plan.uow.IsNewObject(Assert.IsType<ProductionPlan>(plan.MainObject)));
            Assert.Equal(-1, plan.treeListProducts.Columns["Sequence"].VisibleIndex);
            Assert.Equal("[PositionType] <> 'Operation'", plan.treeListProducts.ActiveFilterString);
            // Reading the system parameters raises exactly one dialog, and its text names
            // GetSystemParameters.
            Assert.Contains("GetSystemParameters", Assert.Single(messages));

            // Clicking, then pumping messages, lets the timer close the refusal raised because no
            // plan type is set.
            plan.btnAddDemand.PerformClick();
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal("Nieokreślony typ planu.", messages.Last());
        }

        [Fact]
        public void ScriptButtonsStayHiddenWithoutTheScriptingLicenceAndTheWindowsOtherButtonsWork()
        {
            // Finds the ribbon item whose ButtonID is Model, the script button; Single fails if
            // there is none or more than one.
            BarItem Script(RibbonControl ribbon) => ribbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks)
                .Select(l => l.Item).Single(i => BarMenuManager.ButtonIDOf(i) == ButtonID.Model);

            var groups = Open<UIItemGroups>("CARDS_ITEM_GROUPS");
            // Without the scripting licence the script button is never shown.
            Assert.Equal(BarItemVisibility.Never, Script(groups.RibbonControlDoc).Visibility);
            Click(groups.RibbonControlDoc, ButtonID.New);
            var group = (ProductionInventoryItemGroup)groups.DataSourceCollection.Cast<object>().Last();
            group.Code = "G1";
            group.Name = "Wyroby";
            Click(groups.RibbonControlDoc, ButtonID.Save);
            Assert.Equal(new[] { "G1" }, new XPCollection<ProductionInventoryItemGroup>(Store()).Select(g => g.Code));

            var replacement = Open<frmReceiptBulkIndexReplacement>("RECEIPT_BULK_INDEX_REPLACEMENT");
            Assert.Equal(BarItemVisibility.Never, Script(replacement.RibbonControlDoc).Visibility);
            // Refresh with nothing chosen in the replacement window raises the only message of
            // this test.
            Click(replacement.RibbonControlDoc, ButtonID.Refresh);
            Assert.Equal(new[] { "Wybierz element zamieniany." }, messages);
        }

        [Fact]
        public void PlanningReportWithNoOperationChosenPlansNothing()
        {
            // New orders and operation definitions read system settings from SQL Server (mf.ProductionSysSettings),
            // so the report runs here on a company without orders.
            var report = Open<frmReportsPlanning>("PLANNING_REPORTSPLAN");
            // A freshly opened report has no operations chosen.
            Assert.Empty(report.OperationsToPlan);

            // Running the planning with no operation chosen raises one message and writes no
            // ProductionOrderPlannedJob rows.
            report.AddPlannedOperations();
            System.Windows.Forms.Application.DoEvents();
            Assert.Equal(new[] { "Nie wybrano operacji." }, messages);
            Assert.Empty(new XPCollection<ProductionOrderPlannedJob>(Store()));
        }

        [Fact]
        public void ProductLabelsKeepOneDefaultPerGroupAndDistinctCodes()
        {
            var labels = Open<UIProductLabels>("CARDS_PRODUCTLABELS");
            Click(labels.RibbonControlDoc, ButtonID.New);
            Click(labels.RibbonControlDoc, ButtonID.New);
            var rows = labels.DataSourceCollection.Cast<ProductionProductLabel>().ToArray();
            // Both new rows get the same code, and both are marked default for the group.
            foreach (var row in rows) { row.Code = "E1"; row.Name = "Etykieta wyrobu"; row.IsDefaultForSelectedGroup = true; }
            // The first save is refused for two defaults in one group. After one default is
            // dropped, the second save is refused for the repeated code E1, and nothing is stored
            // either time.
            Click(labels.RibbonControlDoc, ButtonID.Zapisz);
            rows[1].IsDefaultForSelectedGroup = false;
            Click(labels.RibbonControlDoc, ButtonID.Zapisz);
            Assert.Empty(new XPCollection<ProductionProductLabel>(Store()));

            // With distinct codes and one default the save succeeds, and each stored label gets a
            // File.
            rows[1].Code = "E2";
            Click(labels.RibbonControlDoc, ButtonID.Zapisz);
            Assert.Equal(new[] { "Problem z zapisem danych.\nDla grupy Etykieta wybrano więcej niż jeden domyślny wydruk.", "Problem z zapisem danych.\nKod: E1 nie może się powtarzać." }, messages);
            // Saved with a layout of the group's standard printout.
            var saved = new XPCollection<ProductionProductLabel>(Store()).OrderBy(l => l.Code).ToArray();
            Assert.Equal(new[] { "E1", "E2" }, saved.Select(l => l.Code));
            Assert.All(saved, l => Assert.NotEmpty(l.File));

            // The group's default label is not deleted.
            labels.DictView.FocusedRowHandle = labels.DictView.LocateByValue("Code", "E1");
            Click(labels.RibbonControlDoc, ButtonID.UsunWybrane);
            Click(labels.RibbonControlDoc, ButtonID.Zapisz);
            Assert.Equal("Wybrana etykieta jest domyślna i nie może być usunięta.", messages.Last());
            // Both labels are still stored after the refused delete.
            Assert.Equal(2, new XPCollection<ProductionProductLabel>(Store()).Count);
        }

        [Fact]
        public void WorkersAreSavedWithTheirNameAndAnIdentifierCutToTwentyCharacters()
        {
            var workers = Open<UIWorkers>("SETTINGS_WORKERS");
            Click(workers.RibbonControlDoc, ButtonID.New);
            var worker = (ProductionWorker)workers.DataSourceCollection.Cast<object>().Last();
            worker.Code = "P1";
            // A worker with a code but no name is refused, and nothing is stored.
            Click(workers.RibbonControlDoc, ButtonID.Save);
            Assert.Empty(new XPCollection<ProductionWorker>(Store()));

            worker.Name = "Jan Nowak";
            // The 25-character identifier is set through the grid cell, as a user would type it.
            workers.DictView.SetRowCellValue(workers.DictView.LocateByValue("Code", "P1"), "ReportPassword", "1234567890123456789012345");
            Click(workers.RibbonControlDoc, ButtonID.Save);
            var saved = Assert.Single(new XPCollection<ProductionWorker>(Store()));
            Assert.Equal("Jan Nowak", saved.Name);
            // Only the first 20 of the 25 characters are kept, and the user is told of the limit.
            Assert.Equal("12345678901234567890", saved.ReportPassword);
            Assert.Contains("Pole Imię Nazwisko musi być wypełnione", messages[0]);
            Assert.Equal("Identyfikator nie może mieć więcej niż 20 znaków.", messages[1]);
        }

        /// <summary>Clicks the menu entry of that code; gives the window it opened.</summary>
        T Open<T>(string code) where T : Form
        {
            NavBarControl navBar = module.NavBarObject;
            // The navigation tree has two levels, groups and their entries. The entry whose item
            // Name equals the code is taken, and Single fails on none or on duplicates.
            TreeNode node = navBar.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).Single(n => ((NavBarItemLink)n.Tag).Item.Name == code);
            // OnNodeMouseClick is protected, so it is called through reflection to handle a left
            // click as if the user had made it.
            typeof(TreeView).GetMethod("OnNodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(navBar, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0) });
            System.Windows.Forms.Application.DoEvents();
            // The newest document in the view is the window just opened; IsType fails the test if
            // it is not a T.
            return Assert.IsType<T>(module.DocumentView.Documents.Last().Control);
        }

        static void Click(RibbonControl ribbon, ButtonID button)
        {
            // Takes the first ribbon item, over all pages and groups, whose ButtonID matches, and
            // clicks it. It then pumps messages so the click's handlers and any dialog run before
            // the test goes on.
            ribbon.Pages.Cast<RibbonPage>().SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks).Select(l => l.Item)
                .First(i => BarMenuManager.ButtonIDOf(i) == button).PerformClick();
            System.Windows.Forms.Application.DoEvents();
        }
    }
}
