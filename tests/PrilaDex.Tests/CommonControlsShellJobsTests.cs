using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Data.Filtering;
using PrilaDex.App.Interfaces.Events;
using PrilaDex.Common.Controls.DynamicDialogs;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.DynamicDialogs;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 013's jobs (common controls and services) as the Shell joins them; the WPF views are not here (Mono).</summary>
    public class CommonControlsShellJobsTests
    {
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer();
        });

        [Fact]
        public void TheShellsMessageServicePutsATextInTheInformationAreaAndAnEmptyOneClearsIt()
        {
            var c = Shell.Value;
            var shown = new List<string>();
            c.Resolve<IEventAggregator>().GetEvent<ShowInformationEvent>().Subscribe(i => shown.Add(i.Information));

            var messages = c.Resolve<IShowMessage>();
            messages.AddMessage("Zapisano dokument FS 1/2026", MessageType.Information);
            messages.AddMessage("Brak kursu waluty EUR", MessageType.Warning);
            messages.ClearMessage();

            Assert.Equal(new[] { "Zapisano dokument FS 1/2026", "Brak kursu waluty EUR", "" }, shown);
        }

        /// <summary>015's change of the Lorvomex ID user asks through the dynamic dialogs; their views are WPF.</summary>
        [Fact]
        public void TheShellServesTheDynamicDialogsOfTheProgram()
        {
            Assert.IsType<DynamicDialogProvider>(Shell.Value.Resolve<IDynamicDialogProvider>());
        }

        class Row
        {
            public DateTime DataWystawienia { get; set; }
        }

        [Fact]
        public void TheCardIndexDateFiltersGiveTheSqlWhereOfTheirPeriodAndFitTheRowsInIt()
        {
            // As the card index does when its filter editor opens.
            DateFilterHelper.CreateDateOperators(true);
            var today = DateTime.Today;
            var lastYear = today.Year - 1;

            var previousYear = CriteriaOperator.Parse("IsPreviousYear([DataWystawienia])");
            Assert.Equal($"(([DataWystawienia] >= convert(datetime, '{lastYear}-01-01 00:00:00.000', 121)) And([DataWystawienia] <= convert(datetime, '{lastYear}-12-31 00:00:00.000', 121)))",
                CriteriaToWhereClauseHelper.GetMsSqlWhere(previousYear));
            Assert.True(CriteriaEvaluator.Fit(previousYear, new Row { DataWystawienia = new DateTime(lastYear, 7, 1) }));
            Assert.False(CriteriaEvaluator.Fit(previousYear, new Row { DataWystawienia = today }));

            var lastNDays = CriteriaOperator.Parse("IsLastNDays([DataWystawienia], 7)");
            Assert.Contains($"'{today.AddDays(-7):yyyy-MM-dd} 00:00:00.000'", CriteriaToWhereClauseHelper.GetMsSqlWhere(lastNDays));
            Assert.True(CriteriaEvaluator.Fit(lastNDays, new Row { DataWystawienia = today.AddDays(-7) }));
            Assert.False(CriteriaEvaluator.Fit(lastNDays, new Row { DataWystawienia = today.AddDays(-8) }));

            // A number of months that is no number gives no WHERE text.
            Assert.Equal("", CriteriaToWhereClauseHelper.GetMsSqlWhere(CriteriaOperator.Parse("IsLastNMonths([DataWystawienia], 'dwa')")));
        }

        [Fact]
        public void TheCardIndexSelectionKeepsTheIdsThatDifferFromAllOrNoneAndGivesTheirFilter()
        {
            var state = new PrilaDex.Common.Controls.CardIndexSelectionState();
            state.ResetSelection(7, true);
            state.ResetSelection(3, true);
            Assert.Equal("? IN (3,7)", state.GetSelectionFilter());
            Assert.Equal(new[] { 3, 7 }, state.GetSimpleSelection());
            Assert.Null(state.GetAllRowsSelected(10));

            // Reversed: all rows but 3 and 7; one of them selected again leaves one out.
            state.ReverseSelection();
            Assert.Equal("? NOT IN (3,7)", state.GetSelectionFilter());
            Assert.Equal(8, state.GetSelectedRowsCount(10));
            Assert.Equal(new[] { 1, 2, 4 }, state.GetSimpleSelection(new[] { 4, 3, 2, 1 }));
            state.ResetSelection(7, true);
            Assert.Equal("? != 3", state.GetSelectionFilter());

            // While a restore holds the lock, nothing changes the selection.
            state.DoLockedAction(() => Assert.False(state.ResetSelection(false)));
            Assert.Equal("? != 3", state.GetSelectionFilter());
            Assert.True(state.ResetSelection(true));
            Assert.Null(state.GetSelectionFilter());
            Assert.True(state.GetAllRowsSelected(10));
        }
        /// <summary>
        /// The texts put in the information area are kept in the one message store (an empty one only clears the area) until
        /// it is cleared; its list is the message store view's (WPF: the list's column converters do not load under Mono).
        /// </summary>
        [Fact]
        public void TheMessageStoreKeepsTheInformationAreasTextsUntilCleared()
        {
            var c = Shell.Value;
            var store = c.Resolve<IMessageStore>();
            store.ClearMessagesList();
            var messages = c.Resolve<IShowMessage>();
            messages.AddMessage("Zapisano dokument FS 2/2026", MessageType.Information);
            messages.ClearMessage();
            messages.AddMessage("Brak kursu waluty USD", MessageType.Warning);

            Assert.Equal(new[] { (1, "Zapisano dokument FS 2/2026"), (2, "Brak kursu waluty USD") }, c.Resolve<IMessageStore>().MessagesList.Select(m => (m.Id, m.Message)));
            var stop = Record.Exception(() => c.Resolve<PrilaDex.Common.ApplicationLayer.Interfaces.IMessagesListQueryableSource>()).GetBaseException();
            Assert.IsType<TypeLoadException>(stop);
            Assert.Contains("PresentationFramework", stop.Message);
            store.ClearMessagesList();
            Assert.Empty(store.MessagesList);
        }

        /// <summary>The import mapping window's schemes (the window is WPF): the user's schemes of a kind, from the company database.</summary>
        [Fact]
        public void TheImportSchemesAreReadFromTheCompanyDatabase()
        {
            var saved = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString;
            PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString = "Server=localhost,1;Database=Firma;User Id=u;Password=p;Connect Timeout=1";
            try
            {
                var schemes = Shell.Value.Resolve<PrilaDex.Common.Interfaces.Entities.ICommonImportSchemesRepository>();
                Assert.IsType<System.Data.SqlClient.SqlException>(Record.Exception(() => schemes.GetAllImportScheme(1, (short)PrilaDex.Common.Controls.ImportSchemeType.Contractor)));
            }
            finally
            {
                PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.ConnectionString = saved;
            }
        }

        [Fact]
        public void TheShellsWebPreviewTakesTheWebBrowserWhereNoWebView2RuntimeIs()
        {
            var c = Shell.Value;
            Assert.False(c.Resolve<IWebControlPreferenceService>().IsNewVersionAvailable);
            var web = c.Resolve<IWebControlService>();
            Assert.IsType<System.Windows.Forms.WebBrowser>(web.GetControl());
            Assert.Same(web.GetControl(), web.GetControl());
        }
    }
}
