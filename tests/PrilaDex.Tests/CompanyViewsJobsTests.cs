using System;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Symfonia.Common.Application;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.BankingInfos;
using Symfonia.Common.UI.OGS;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 015's jobs as the Shell joins them (ShellContainer's registrations), below their WPF views,
    /// which Mono cannot load (the shell navigator they open the views with is one of them).
    /// </summary>
    public class CompanyViewsJobsTests
    {
        static IUnityContainer Shell()
        {
            var c = new UnityContainer();
            ShellContainer.RegisterTypes(c);
            c.RegisterFactory<ShellNavigator>(_ => null);
            return c;
        }

        /// <summary>
        /// The cloud-ID user's name goes to the status strip of the administration module (014's controller
        /// hands each user change to 015's UI controller); other modules show nothing.
        /// </summary>
        [Fact]
        public void CloudIdUser_ShownInTheStatusStripOfTheAdministrationModuleOnly()
        {
            var c = Shell();
            var service = c.Resolve<ICurrentUserSymfoniaIdService>();
            c.Resolve<ICurrentUserSymfoniaIdController>();
            string moduleCode = FApplication.Info.MainModuleCode;
            var strip = new StatusStrip();
            FOGS.FStatusStrip.StatusStrip = strip;
            try
            {
                FApplication.Info.MainModuleCode = "HMF";
                service.SetUser("anna@firma.pl");
                Assert.Empty(strip.Items.Find("H_LorvomexIdLabel", false));

                FApplication.Info.MainModuleCode = "ADM";
                service.SetUser("jan@firma.pl");
                Assert.Equal("jan@firma.pl", strip.Items.Find("H_LorvomexIdLabel", false).Single().Text);
                service.SetUser(null);
                Assert.False(strip.Items.Find("H_LorvomexIdLabel", false).Single().Available);
            }
            finally
            {
                FApplication.Info.MainModuleCode = moduleCode;
                FOGS.FStatusStrip.StatusStrip = null;
            }
        }

        /// <summary>The in-app company change asks the host (ChangeCompanyRequest): refused while no host answers, else the host's answer.</summary>
        [Fact]
        public void ChangeCompanyRequest_GoesToTheHost()
        {
            var service = Shell().Resolve<IChangeCompanyListUIService>();
            var args = new ChangeCompanyLoginEventArgs();
            Assert.False(service.InvokeChangeCompanyRequest(this, args));

            object seen = null;
            service.ChangeCompanyRequest += (s, e) => { seen = e; return true; };
            Assert.True(service.InvokeChangeCompanyRequest(this, args));
            Assert.Same(args, seen);
        }

        /// <summary>
        /// The company's bank account chooser (ViewProvider.ShowBankAccounts) adds the chosen account only when
        /// it passes with the accounts already there; it reads the validation errors of the banking info.
        /// </summary>
        [Fact]
        public void ChosenBankAccount_RefusedForAWrongNumberOrOneAlreadyThere()
        {
            Exception[] Refusals(params string[] numbers) => new CResult(FBankingInfos.ValidateBankingInfo(
                    new CBankingInfo("", numbers.Select(n => (IAccount)new CAccount("Rachunek", "Bank", n)).ToArray())))
                .GetErrors(true, typeof(ObjectValidationException));

            Assert.Empty(Refusals("61 1090 1014 0000 0712 1981 2874", "PL60102010260000042270201111", ""));
            Assert.Contains("2875", Assert.Single(Refusals("61 1090 1014 0000 0712 1981 2875", "60 1020 1026 0000 0422 7020 1111")).Message);
            Assert.Single(Refusals("PL61 1090 1014 0000 0712 1981 2874", "61109010140000071219812874"));
        }
    }
}
