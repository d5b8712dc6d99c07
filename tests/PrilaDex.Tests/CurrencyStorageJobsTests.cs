using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Common.Defs;
using Symfonia.Common.StructTree.Struct;
using Unity;
using Unity.Resolution;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 007 (currency storage) as the Shell start loads it: its navigation items, its log-on
    /// hooks and its services for other FK modules; then the rate-difference rule of its flow.
    /// </summary>
    public class CurrencyStorageJobsTests
    {
        private static IUnityContainer StartShell()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            return shell.Container.GetContainer();
        }

        [Fact]
        public void NavigationItems_WithoutTheLicence_StopAtTheLicenceMessage()
        {
            var container = StartShell();
            var licenceCode = container.Resolve<IModuleLicenceCodeProvider>().ModuleLicenceCode;
            Assert.False(container.Resolve<IFunctionalitiesService>().IsModuleFunctionalityAvailable(licenceCode, "MAG_WAL"));
            var navigation = container.Resolve<InternalNavigationService>();
            Assert.Equal(new[] { "Magazyn walut - ustawienia", "Magazyn walut - stany walut", "Magazyn walut - historia", "Magazyn walut - korekta różnic kursowych" },
                navigation.Items.Select(i => i.Name));

            // The module as the shell makes it, showing its messages where they can be read.
            var shown = new List<string>();
            var messages = Fakes.Fake<PrilaDex.Common.Interfaces.IShowMessage>(("ShowMessage", args => { shown.Add((string)args[0]); return PrilaDex.Common.Interfaces.MessageResult.OK; }));
            container.Resolve<PrilaDex.FK.Api.CurrencyStorageModule.Module>(new ParameterOverride("showMessage", messages)).OnInitialized(null);

            // Each item runs the module's licence check and shows its refusal; no dictionary, configuration or
            // view is reached.
            foreach (var item in navigation.Items.Skip(4))
                item.Command.Execute(null);
            Assert.Equal(Enumerable.Repeat("Brak aktywnej licencji do modułu Magazyn walut", 4), shown);
        }

        /// <summary>
        /// The functionalities of 007 ("MAG_WAL") and 023 ("Powiadomienia"), asked through the program's FunctionalitiesService:
        /// offline a module without a verified licence has none; with the "OnlineLicencing" setting on they are asked of the
        /// licence server's licence, which the server (not here) does not give. Refused both ways.
        /// </summary>
        [Fact]
        public void Functionalities_WithoutAVerifiedOrAnOnlineLicence_AreRefused()
        {
            var container = StartShell();
            var code = container.Resolve<IModuleLicenceCodeProvider>().ModuleLicenceCode;
            void Refused()
            {
                Assert.Null(container.Resolve<ILicencingManager>().GetModuleLicence(code));
                Assert.False(container.Resolve<IFunctionalitiesService>().IsModuleFunctionalityAvailable(code, "MAG_WAL"));
                Assert.False(container.Resolve<IFunctionalitiesService>().IsModuleFunctionalityAvailable(code, "Powiadomienia"));
            }
            Refused();

            // The program's settings as read, with "OnlineLicencing" on (Mono's configuration system, swapped back after).
            var change = typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic);
            var settings = (IInternalConfigSystem)typeof(ConfigurationManager).GetProperty("ConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            change.Invoke(null, new object[] { new OnlineLicencingOn(settings) });
            try
            {
                Assert.True(Symfonia.Common.Application.FTemporaryOnlineLicencing.Settings.Online);
                Refused();
            }
            finally
            {
                change.Invoke(null, new object[] { settings });
            }
            Assert.False(Symfonia.Common.Application.FTemporaryOnlineLicencing.Settings.Online);
        }

        class OnlineLicencingOn : IInternalConfigSystem
        {
            readonly IInternalConfigSystem settings;
            public OnlineLicencingOn(IInternalConfigSystem settings) { this.settings = settings; }
            public object GetSection(string key) => key == "appSettings"
                ? new NameValueCollection((NameValueCollection)settings.GetSection(key)) { ["OnlineLicencing"] = "true" } : settings.GetSection(key);
            public void RefreshConfig(string sectionName) => settings.RefreshConfig(sectionName);
            public bool SupportsUserConfig => settings.SupportsUserConfig;
        }

        [Fact]
        public void ViewModels_AreBuiltFromTheShellUpToTheModulesSettingsInTheCompanyDatabase()
        {
            var container = StartShell();
            // Each view's model takes the module's data source, which reads the year's settings (the module's
            // dictionary in the company database, not here) once every contract it takes is built.
            foreach (var viewModel in new[] { typeof(BalanceVM), typeof(HistoryVM), typeof(RatesCorrectionVM), typeof(ConfigurationVM) })
            {
                // (Unity wraps the error until it compiles the plan of a type resolved often, then passes it on as it is.)
                var e = Record.Exception(() => container.Resolve(viewModel));
                Assert.Contains("ERPHelper.GetWarehouseStorageConfig", e?.GetBaseException().StackTrace);
            }

            // The FK document types come from the logged-on user's connection: SQL Server's own error here.
            var documentTypes = container.Resolve<IDocumentDefinitionRepository>();
            var previous = ConnectionStringSupplier.ConnectionString;
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=FIRMA_A;User ID=sa;Password=x;Connect Timeout=2";
            try
            {
                Assert.ThrowsAny<SqlException>(() => documentTypes.ReadActiveSimpleDocumentDefinitions(1).ToList());
                Assert.ThrowsAny<SqlException>(() => documentTypes.ReadDocumentDefinitionsForUser(1).ToList());
            }
            finally
            {
                ConnectionStringSupplier.ConnectionString = previous;
            }
        }

        [Fact]
        public void LogOn_HooksTheGuardOfTheModulesDictionary_AndLogOffUnhooksIt()
        {
            var container = StartShell();
            var login = container.Resolve<LoginService>();
            var element = new CElement { Id = new CIdentifier(3), ElementKindObj = new CElementKind { ElementType = ElementKindType.PL_FK_DICTELEMENT, Shortcut = "Magazyn walut" } };
            Func<int> cancelled = () => FElements.DeleteElement(element).GetErrors(true, typeof(OperationCanceledException)).Length;

            Assert.Equal(0, cancelled());
            // 007's handler comes first; 023's (a WPF settings view) stops under Mono after it.
            Record.Exception(() => login.LogOn(new User { Id = 1, Login = "ADMIN" }));
            try
            {
                Assert.Equal(1, cancelled());
            }
            finally
            {
                Record.Exception(() => login.LogOff());
            }
            Assert.Equal(0, cancelled());
        }

        [Fact]
        public void ServicesForOtherModules_CheckTheAccountAndGoToTheCompanyDatabase()
        {
            var container = StartShell();
            var adapter = container.Resolve<ICurrencyStorageAccountsAdapter>();

            Assert.Throws<ArgumentException>(() => adapter.GetCurrencyBalance("", 1, null, out _));
            // The storage settings are read from the company database, which is not here: the
            // failure names the account and the date, and the out list stays empty.
            IList<ICurrencyBalance> balance = null;
            var e = Assert.Throws<InvalidOperationException>(() => adapter.GetCurrencyBalance("140-1", 1, new DateTime(2024, 3, 31), out balance));
            Assert.Contains("'140-1' na dzień 2024-03-31", e.Message);
            Assert.Empty(balance);
            Assert.Empty(adapter.GetAccountsNumberByYear(1));

            // The valuation reads fk.zapisy on the logged-on user's connection (set at log-on);
            // SQL Server's own error shows here.
            var previous = ConnectionStringSupplier.ConnectionString;
            ConnectionStringSupplier.ConnectionString = "Data Source=localhost;Initial Catalog=FIRMA_A;User ID=sa;Password=x;Connect Timeout=2";
            try
            {
                var valuation = container.Resolve<ICurrencyStorageBalanceValuationService>();
                Assert.ThrowsAny<SqlException>(() => valuation.GetCurrencyBalanceValuation("EUR", new DateTime(2024, 3, 31), true, new[] { "140-1", "140-2" }));
            }
            finally
            {
                ConnectionStringSupplier.ConnectionString = previous;
            }
        }

        [Fact]
        public void CorrectionDate_OutsideTheStorageYear_IsRefusedAndTheDialogStaysOpen()
        {
            // As RatesCorrectionVM.Calculate asks for the date, with the start's services.
            var container = StartShell();
            var parameters = new PrilaDex.FK.Api.CurrencyStorageModule.ViewModel.RatesCorrectionParametersVM(null,
                container.Resolve<IDateProvider>(), container.Resolve<PrilaDex.Common.Interfaces.IShowMessage>())
            {
                MinDate = new DateTime(2024, 3, 1),
                MaxDate = new DateTime(2024, 12, 31),
                CalculationDateTo = new DateTime(2024, 2, 29),
            };

            // The refusal is shown in WPF's message box, which Mono lacks.
            Assert.IsType<FileNotFoundException>(Record.Exception(() => parameters.OKCommand.Execute()));
            Assert.Null(parameters.DialogResult);

            parameters.CalculationDateTo = new DateTime(2024, 12, 31);
            parameters.OKCommand.Execute();
            Assert.True(parameters.DialogResult);
        }

        [Fact]
        public void RateDifferences_OfReleasesAgainstTheLotRate_AndTheLastReleaseTakesTheRounding()
        {
            // Lot 100 at 4.30 (430.00) released as 60 at 4.25 and 40 at 4.40.
            var flow = Flow(100m, 4.30m, (60m, 4.25m, 40m), (40m, 4.40m, 0m));
            ERPHelper.CalculateBatchCorrections(flow);
            Assert.Equal(new[] { 3.00m, -4.00m }, flow.Releases.Select(r => r.Correction.CorrectionValue));
            Assert.Equal(-1.00m, flow.Delivery.BalanceLeftPLN);
            Assert.False(flow.Delivery.IsSettledPLN);

            // Lot 3 at 0.3333 (0.9999, 1.00 rounded) released at its own rate: no differences, but
            // the last release closing the lot takes the grosz that rounding each release lost.
            flow = Flow(3m, 0.3333m, (1m, 0.3333m, 2m), (1m, 0.3333m, 1m), (1m, 0.3333m, 0m));
            ERPHelper.CalculateBatchCorrections(flow);
            Assert.Equal(new[] { 0m, 0m, 0.01m }, flow.Releases.Select(r => r.Correction.CorrectionValue));
            Assert.True(flow.Delivery.IsSettledPLN);

            // A lot still open gets no rounding and no PLN settlement.
            flow = Flow(100m, 4.30m, (60m, 4.25m, 40m));
            flow.Delivery.BalanceLeft = 40m;
            ERPHelper.CalculateBatchCorrections(flow);
            Assert.Equal(3.00m, flow.Releases.Single().Correction.CorrectionValue);
            Assert.Null(flow.Delivery.IsSettledPLN);
        }

        private static CurrencyFlowModel Flow(decimal amount, decimal rate, params (decimal Amount, decimal Rate, decimal BalanceLeft)[] releases)
        {
            var delivery = new BatchModel { Amount = amount, Rate = rate, AmountPLN = amount * rate, AmountPLNByDeliveryRate = amount * rate };
            var flow = new CurrencyFlowModel { Currency = "EUR", Delivery = delivery };
            foreach (var r in releases)
                flow.Releases.Add(new BatchModel { Type = BatchType.Release, Amount = r.Amount, Rate = r.Rate, AmountPLN = r.Amount * r.Rate, BalanceLeft = r.BalanceLeft });
            return flow;
        }
    }
}
