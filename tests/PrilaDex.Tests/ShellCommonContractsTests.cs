using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Contacts.Module.Sources;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.Common.SQL.DAL;
using Symfonia.Common.DAL;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// What several parts take from the Shell: the grids' descriptions, the users' layouts and the work parameters'
    /// changes, each through the caller that the Shell builds.
    /// </summary>
    public class ShellCommonContractsTests
    {
        readonly IUnityContainer container;

        public ShellCommonContractsTests()
        {
            var shell = new HeadlessShell();
            shell.Run();
            container = shell.Container.GetContainer();
        }

        /// <summary>What a job throws on a company database whose server is not here.</summary>
        internal static Exception OnAnAbsentCompanyServer(Action job)
        {
            string saved = DALFInitialization.ConnectionString;
            DALFInitialization.ConnectionString = "Server=localhost,1;Database=Firma;User Id=u;Password=p;Connect Timeout=1";
            try
            {
                return Record.Exception(job);
            }
            finally
            {
                DALFInitialization.ConnectionString = saved;
            }
        }

        /// <summary>003's contacts list takes its columns from the view "ContactsList" of the company database.</summary>
        [Fact]
        public void ContactsList_ReadsTheColumnsOfItsViewInTheCompanyDatabase()
        {
            var saved = ConnectionStringSupplier.ConnectionString;
            ConnectionStringSupplier.ConnectionString = "Server=localhost,1;Database=Firma;User Id=u;Password=p;Connect Timeout=1";
            try
            {
                Assert.IsType<SqlException>(Assert.ThrowsAny<Exception>(() => container.Resolve<ContactsListQueryableSource>()).GetBaseException());
            }
            finally
            {
                ConnectionStringSupplier.ConnectionString = saved;
            }
        }

        /// <summary>
        /// 011's grid layout form through the Shell's engine: a read names the program and the key; the logged-on user's
        /// named layout (nobody is logged on: none, no database asked), the predefined and own layouts of a key from the
        /// company database.
        /// </summary>
        [Fact]
        public void GridLayouts_AreReadForTheProgramAndKey_TheUsersOwnOnlyWhenLoggedOn()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            OperationResult Read(params string[] filters) => engine.ExecuteOperation(new ExecuteOperationArgs("/UserSettings", "Read", null,
                new Dictionary<string, object> { { ODataParams.Filters, Array.ConvertAll(filters, f => new Filter { Value = f }) } }));

            Assert.Equal(false, Read("App eq 'FKF'").ResultData);
            var named = Read("App eq 'FKF'", "SettingKey eq 'CurrencyStorageModule_HistoryGridLayout'", "SettingName eq 'DefaultView'");
            Assert.True(named.Success);
            Assert.Null(named.ResultData);
            OperationResult all = null;
            OnAnAbsentCompanyServer(() => all = Read("App eq 'FKF'", "SettingKey eq 'CurrencyStorageModule_HistoryGridLayout'"));
            Assert.False(all.Success);
            Assert.NotEmpty(all.Messages);
            Assert.IsType<SqlException>(OnAnAbsentCompanyServer(() => container.Resolve<PrilaDex.Common.Interfaces.ICommonLayoutSettingsService>()
                .ReadPredefineLayoutSettings("FKF", "CurrencyStorageModule_HistoryGridLayout").ToList()));
        }

        /// <summary>
        /// A change of the trade work parameter 1246 (the contractors' verification source) reaches 001's and 006's work
        /// parameter plug-ins; a change of another parameter reaches neither.
        /// </summary>
        [Fact]
        public void WorkParameterChanges_ReachTheTradeAndAccountingPlugins()
        {
            var heard = new List<DataNotificationEventArgs>();
            foreach (var plugin in new[] { typeof(PrilaDex.Handel.ApplicationLayer.Services.WorkParametersNotificationServicePlugin), typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.WorkParametersNotificationServicePlugin) })
                container.Resolve<IDataNotificationsServicePlugin>(plugin.FullName).DataChanged += heard.Add;
            var changes = container.Resolve<IBasUpdateSubscription>();
            void Change(int id) => changes.Publish(new BasUpdateInfo { TableName = "ZZ", RecordId = id },
                new BasUpdateData { { "typ", "32" }, { "baza1", "20" }, { "id2", id.ToString() }, { "cena", "2" }, { "termin", "2024-01-01" }, { "opis", "" } });

            Change(1101);
            Assert.Empty(heard);
            Change(1246);

            Assert.Equal(new[] { "Recalculate", "Update" }, heard.ConvertAll(h => h.ChangeType.ToString()));
            Assert.All(heard, h => Assert.Equal("WorkParameter", h.DataName));
        }
    }
}
