using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using PrilaDex.Administration;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Shell;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 009's add-company wizard through its Next (WizardViewModel.GoNext) on the pages as the Shell makes them.
    /// AddCompanyWindowViewModel and its start and server pages hold WPF types, which do not load under Mono: the
    /// wizard here is the same base with the page list of the Shell, and its start page picks a way (new company,
    /// demo) as AddCompanyStartViewModel does (the server page's data set as it saves them).
    /// </summary>
    public class AddCompanyWizardTests
    {
        private class Wizard : WizardViewModel
        {
            public Wizard(IUnityContainer container) : base(null, container) { Init(); }
            public override string ProductName => "";
            public override string ProductVersion => "";
            // As AddCompanyWindowViewModel: each page shown or hidden by the way's list (the start page too).
            protected override void UpdatePagesVisibility(object data, Action<Type, bool> show) =>
                Pages.ToList().ForEach(p => p.IsVisible = ((List<Type>)data).Exists(t => t.IsInstanceOfType(p)));
        }

        private class Route : WizardPageViewModel
        {
            public readonly AddCompanyData Data;
            private readonly ServerDataType type;
            private readonly Type[] pages;
            public Route(AddCompanyData data, ServerDataType type, params Type[] pages) : base(null, true) { (Data, this.type, this.pages) = (data, type, pages); }
            public override bool DoGoNext()
            {
                var server = Data.DServerDataModel;
                (server.ServerDataType, server.ServerName, server.UserName, server.UserPassword) = (type, "localhost", "sa", "haslo");
                UpdatePagesVisibility(new List<Type>(pages));
                return true;
            }
        }

        /// <summary>The wizard on the Shell's pages, its start page taking the given way; Next pressed on it.</summary>
        private static Wizard Begin(IUnityContainer container, Func<AddCompanyData, Route> route)
        {
            container.RegisterFactory<WizardPageViewModel>(typeof(AddCompanyStartViewModel).FullName, c => route(c.Resolve<AddCompanyData>()));
            container.RegisterFactory<WizardPageViewModel>("PrilaDex.Administration.ApplicationLayer.ViewModels.ServerDataViewModel", c => new WizardPageViewModel(null, false));
            var wizard = new Wizard(container);
            wizard.GoNext();
            return wizard;
        }

        private static WizardPageViewModel WaitFor<T>(Wizard wizard) where T : WizardPageViewModel
        {
            Assert.True(SpinWait.SpinUntil(() => wizard.CurrentPage is T, 30000), wizard.CurrentPage?.GetType().Name);
            return wizard.CurrentPage;
        }

        [Fact]
        public void NewCompany_NextRunsEachPagesChecksThenCreatesTheCompanyUpToSqlServer()
        {
            var container = new UnityContainer();
            ShellContainer.RegisterTypes(container);
            // The start page offers its four ways where its configuration (by its own names of them) lists them.
            var offered = container.Resolve<IAddCompanyConfiguration>().AddCompanyAvailableOperations;
            Assert.All(new[] { OperationType.CreateNewCompany, OperationType.NewCompanyFromDataBase, OperationType.NewCompanyFromBackup, OperationType.DemoCompany },
                o => Assert.Contains(o, offered));

            Route start = null;
            var wizard = Begin(container, data => start = new Route(data, ServerDataType.New, typeof(CompanyDataViewModel), typeof(CompanyLicenseRegistrationViewModel), typeof(CompanySummaryViewModel)));

            // The company page, as its POCO view model: an empty name and a NIP too short keep Next on it.
            var page = (CompanyDataViewModel)WaitFor<CompanyDataViewModel>(wizard);
            var errors = (IDataErrorInfo)page;
            page.CompanyName = "";
            page.NIP = "526-00";
            Assert.Equal(Administration.ApplicationLayer.Properties.Resources.NIPTooShort, errors["NIP"]);
            wizard.GoNext();
            Assert.False(SpinWait.SpinUntil(() => wizard.CurrentPage != page, 1000));
            Assert.Equal(Administration.ApplicationLayer.Properties.Resources.CompanyNameEmpty, errors["CompanyName"]);
            Assert.Equal(Administration.ApplicationLayer.Properties.Resources.ShortCompanyNameEmpty, errors["ShortCompanyName"]);

            page.CompanyName = "Firma Testowa";
            page.ShortCompanyName = "Firma T";
            page.NIP = "526-000-12-46";
            wizard.GoNext();

            // The licence page (no registration asked) creates the company: its database is named after the short
            // name and the creation stops at SQL Server, whose error the summary shows.
            WaitFor<CompanyLicenseRegistrationViewModel>(wizard);
            wizard.GoNext();
            var summary = (CompanySummaryViewModel)WaitFor<CompanySummaryViewModel>(wizard);
            Assert.False(summary.IsOK);
            Assert.False(string.IsNullOrEmpty(summary.LogText));
            Assert.Equal("Firma_T", start.Data.DServerDataModel.DatabaseName);
            Assert.NotSame(start.Data, container.Resolve<AddCompanyData>());
            Assert.Same(start.Data, typeof(CompanyDataViewModel).GetProperty("Model", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page));
        }

        [Fact]
        public void DemoCompany_NextCreatesTheNamedDatabaseUpToSqlServer()
        {
            var container = new UnityContainer();
            ShellContainer.RegisterTypes(container);
            Route start = null;
            var wizard = Begin(container, data => start = new Route(data, ServerDataType.Demo, typeof(DemoDatabaseNameViewModel), typeof(CompanySummaryViewModel)));

            // The demo's own page names its database; Next creates it through the Shell's ICreateCompany, which stops
            // at SQL Server: the summary shows its error.
            var page = (DemoDatabaseNameViewModel)WaitFor<DemoDatabaseNameViewModel>(wizard);
            page.DatabaseName = "FIRMA_DEMO";
            wizard.GoNext();
            var summary = (CompanySummaryViewModel)WaitFor<CompanySummaryViewModel>(wizard);
            Assert.False(summary.IsOK);
            Assert.False(string.IsNullOrEmpty(summary.LogText));
            Assert.Equal("FIRMA_DEMO", start.Data.DServerDataModel.DatabaseName);
        }
    }
}
