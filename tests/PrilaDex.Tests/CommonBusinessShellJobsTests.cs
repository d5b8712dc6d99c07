using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using PrilaDex.Common.Business.ApplicationLayer.Server.BankAccounts.Services;
using PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Exceptions;
using PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services;
using PrilaDex.Common.Business.Interfaces.ChargingInterest;
using PrilaDex.Common.Business.Interfaces.Settings.Enums;
using PrilaDex.Common.Business.Interfaces.BusinessDay.Services;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.DTO;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Repositories;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Services;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Shell;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 011's services as the shell's container serves them. The store of the daily currency rates
    /// (012's ICurrencyRateRepository) is not in the first commit: an in-memory one stands beside the
    /// shell's registrations.
    /// </summary>
    public class CommonBusinessShellJobsTests
    {
        class Rates : ICurrencyRateRepository
        {
            public readonly List<CurrencyRateDTO> Stored = new List<CurrencyRateDTO>();
            public IList<CurrencyRateDTO> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable table)
                => Stored.Where(r => r.Date.Date >= beginDate.Date && r.Date.Date <= endDate.Date).ToList();
        }

        readonly IUnityContainer container;
        readonly Rates rates = new Rates();

        public CommonBusinessShellJobsTests()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            container = shell.Container.GetContainer();
            container.RegisterInstance<ICurrencyRateRepository>(rates);
        }

        [Fact]
        public void BusinessDay_TheDayBeforeSkipsWeekendsAndPolishHolidays()
        {
            var days = container.Resolve<IBusinessDaysService>();

            Assert.Equal(new DateTime(2024, 11, 12), days.GetPrecedingBusinessDay(new DateTime(2024, 11, 13)));
            Assert.Equal(new DateTime(2024, 11, 8), days.GetPrecedingBusinessDay(new DateTime(2024, 11, 12)));
            Assert.Equal(new DateTime(2024, 5, 2), days.GetPrecedingBusinessDay(new DateTime(2024, 5, 6)));
        }

        [Fact]
        public void CurrencyRates_EachDayTakesThePrecedingBusinessDaysRateOrNone()
        {
            var friday = new CurrencyRateDTO { Date = new DateTime(2024, 11, 8, 11, 45, 0) };
            var tuesday = new CurrencyRateDTO { Date = new DateTime(2024, 11, 12) };
            rates.Stored.AddRange(new[] { friday, tuesday });
            var service = container.Resolve<ICurrencyRateService>();

            var byDay = service.GetPreviousWorkingDayCurrencyRates("EUR", new DateTime(2024, 11, 10, 15, 0, 0), new DateTime(2024, 11, 14), ECurrencyTable.NBP_A);

            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, byDay.Keys.Select(d => d.Day));
            Assert.Same(friday, byDay[new DateTime(2024, 11, 10)]);
            Assert.Same(friday, byDay[new DateTime(2024, 11, 12)]);
            Assert.Same(tuesday, byDay[new DateTime(2024, 11, 13)]);
            Assert.Null(byDay[new DateTime(2024, 11, 14)]);
        }

        [Fact]
        public void CurrencyRates_RefuseABlankCodeAndTwoRatesOfOneDay()
        {
            rates.Stored.Add(new CurrencyRateDTO { Date = new DateTime(2024, 11, 8, 8, 0, 0) });
            rates.Stored.Add(new CurrencyRateDTO { Date = new DateTime(2024, 11, 8, 12, 0, 0) });
            var service = container.Resolve<ICurrencyRateService>();

            Assert.Throws<ArgumentException>(() => service.GetPreviousWorkingDayCurrencyRates(" ", new DateTime(2024, 11, 12), new DateTime(2024, 11, 12), ECurrencyTable.Any));
            var twice = Assert.Throws<MultipleCurrencyRatesException>(() => service.GetPreviousWorkingDayCurrencyRates("USD", new DateTime(2024, 11, 12), new DateTime(2024, 11, 12), ECurrencyTable.Any));
            Assert.Contains("(2) kurs waluty USD", twice.Message);
        }

        [Fact]
        public void BankAccounts_AnAccountNumberWithoutABankCodeLeavesTheContractorAsItIs()
        {
            var service = container.ResolveAll<IDataOperationsService>().OfType<BankAccountsDataOperationsService>().Single();
            var data = XDocument.Parse("<Contractor><BankAccounts><BankAccount><AccountNo>12</AccountNo></BankAccount></BankAccounts></Contractor>");

            ExecuteOperationArgs Changed(string field, string path) => new ExecuteOperationArgs("/Contractor/BankAccounts", "ValueChanged", data,
                new Dictionary<string, object> { ["EventParams"] = new ExecuteEventOperationParams { FieldName = field, FieldPath = path, NewValue = "12" } });

            var changed = service.ExecuteOperation(Changed("BankAccounts", "/Contractor/BankAccounts/BankAccount[1]/AccountNo"));
            Assert.False(changed.HasErrors);
            Assert.Null(changed.ResultData);
            Assert.Null(service.ExecuteOperation(Changed("Nip", "/Contractor/Nip")).ResultData);
            Assert.True(service.ExecuteOperation(new ExecuteOperationArgs("/Contractor", "ValueChanged", data)).HasErrors);
        }

        [Fact]
        public void SearchColumnFilter_WarnsWhenNoColumnIsTicked()
        {
            var service = container.Resolve<SearchColumnFilterDataOperationsService>();
            ExecuteOperationArgs Form(string operation, bool active) => new ExecuteOperationArgs("/SearchFilterForm", operation,
                XDocument.Parse("<SearchFilterForm><SearchFilters><SearchFilter><IsActive>" + (active ? "true" : "false") + "</IsActive></SearchFilter></SearchFilters></SearchFilterForm>"));

            var none = service.ExecuteOperation(Form("Validation", false));
            Assert.False(none.HasErrors);
            Assert.Equal("Przynajmniej jedna kolumna powinna być zaznaczona.", Assert.Single(none.Messages).Message);
            Assert.Empty(service.ExecuteOperation(Form("Validation", true)).Messages);
            Assert.True(service.ExecuteOperation(Form("Read", true)).HasErrors);
        }

        [Fact]
        public void ChargingInterest_SettingsReadIsRefusedWithoutTheFormsStoreAndOneNotifierReachesItsSubscribers()
        {
            var read = Assert.Throws<ChargingInterestSettingsException>(() => container.Resolve<IChargingInterestSettingsService>().GetChargingInterestSettings(ChargingInterestSubject.Company));
            Assert.StartsWith("Błąd odczytu ustawień naliczania odsetek:", read.Message);

            var heard = 0;
            container.Resolve<IChargingInterestChangeService>().ChargingInterestChanged += (sender, e) => heard++;
            container.Resolve<IChargingInterestChangeService>().FireChargingInterestChangeEvent();
            Assert.Equal(1, heard);
        }
    }
}
