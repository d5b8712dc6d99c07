using System;
using System.Linq;
using System.Reflection;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Common.Styles.Generic.ViewModels;
using PrilaDex.Shell;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 009's add-company wizard as the Shell registers its pages. The wizard itself, its start and its
    /// server page hold WPF types, which do not load under Mono: the other pages stand for them here.
    /// </summary>
    public class AddCompanyWizardTests
    {
        private static object ModelOf(object page) =>
            page.GetType().GetProperty("Model", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);

        [Fact]
        public void Wizard_GetsItsPagesInOrderSharingOneModelAndTheCompanyPageChecksTheName()
        {
            var container = new UnityContainer();
            ShellContainer.RegisterTypes(container);

            // (The wizard's page list, by name: Mono cannot take a token of the pages with WPF fields.)
            Assert.Equal(new[] { "AddCompanyStartViewModel", "ServerDataViewModel", "CompanyDataViewModel", "CompanyLicenseRegistrationViewModel", "BackupDataViewModel", "DatabaseNamesViewModel", "DemoDatabaseNameViewModel", "CompanySummaryViewModel" },
                container.Registrations.Where(r => r.RegisteredType == typeof(WizardPageViewModel)).Select(r => r.MappedToType.Name));

            // One resolve (as the wizard's ResolveAll) gives its pages one model; another wizard gets its own.
            var wizard = container.Resolve<Tuple<CompanyDataViewModel, BackupDataViewModel, CompanySummaryViewModel>>();
            Assert.NotNull(ModelOf(wizard.Item1));
            Assert.Same(ModelOf(wizard.Item1), ModelOf(wizard.Item2));
            Assert.Same(ModelOf(wizard.Item1), ModelOf(wizard.Item3));
            Assert.NotSame(ModelOf(wizard.Item1), ModelOf(container.Resolve<CompanyDataViewModel>()));

            // A company name too short (a harmless mistake) is told on the company page.
            var page = wizard.Item1;
            page.CompanyName = "AB";
            page.ValidateProperties();
            Assert.Equal(Administration.ApplicationLayer.Properties.Resources.CompanyNameTooShort, page.CompanyNameError);
            page.CompanyName = "ABC";
            page.ValidateProperties();
            Assert.Equal(string.Empty, page.CompanyNameError);
        }
    }
}
