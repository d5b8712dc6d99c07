using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    /// wizard here is the same base with the page list of the Shell, and its start page picks the new-company route
    /// as AddCompanyStartViewModel does (the server page's data set as it saves them).
    /// </summary>
    public class AddCompanyWizardTests
    {
        private class Wizard : WizardViewModel
        {
            public Wizard(IUnityContainer container) : base(null, container) { Init(); }
            public override string ProductName => "";
            public override string ProductVersion => "";
            protected override void UpdatePagesVisibility(object data, Action<Type, bool> show) => ((List<Type>)data).ForEach(t => show(t, true));
        }

        private class NewCompanyRoute : WizardPageViewModel
        {
            public readonly AddCompanyData Data;
            public NewCompanyRoute(AddCompanyData data) : base(null, true) { Data = data; }
            public override bool DoGoNext()
            {
                var server = Data.DServerDataModel;
                (server.ServerDataType, server.ServerName, server.UserName, server.UserPassword) = (ServerDataType.New, "localhost", "sa", "haslo");
                UpdatePagesVisibility(new List<Type> { typeof(CompanyDataViewModel), typeof(CompanySummaryViewModel) });
                return true;
            }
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

            NewCompanyRoute start = null;
            container.RegisterFactory<WizardPageViewModel>(typeof(AddCompanyStartViewModel).FullName, c => start = new NewCompanyRoute(c.Resolve<AddCompanyData>()));
            container.RegisterFactory<WizardPageViewModel>("PrilaDex.Administration.ApplicationLayer.ViewModels.ServerDataViewModel", c => new WizardPageViewModel(null, false));
            var wizard = new Wizard(container);
            wizard.GoNext();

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
    }
}
