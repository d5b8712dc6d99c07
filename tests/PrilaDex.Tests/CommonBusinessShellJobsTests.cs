/*
 * Builds a headless shell with its modules for each test and resolves the common business services
 * from its container. These are business days, currency rates, the bank account and contractor
 * form operations, UI metadata, the card index search-column filter and the interest settings.
 * Where a job reaches the company database, it runs through
 * ShellCommonContractsTests.OnAnAbsentCompanyServer, which hands back the exception raised. The
 * test then checks that it comes from SQL Server, or under Mono from the trade database context's
 * type initializer. Where a rule itself is under test, Fakes stand in for the repositories, often
 * registered in a child container, so the service works on given answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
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
using PrilaDex.Common.Metadata.API.Metadata;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.Client.Controls;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Services;
using PrilaDex.Common.Metadata.API.Extensions;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 011's services and forms as the shell's container and engine serve them; where a job reaches the company database,
    /// its server is not here.
    /// </summary>
    public class CommonBusinessShellJobsTests
    {
        /// <summary>
        /// Set per instance; xUnit makes a new instance for each test, so each test has its own
        /// shell and container.
        /// </summary>
        readonly IUnityContainer container;

        public CommonBusinessShellJobsTests()
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            container = shell.Container.GetContainer();
        }

        /// <summary>SQL Server's own error; under Mono EF stops before it, at the trade database context (its WPF types do not load).</summary>
        static bool FromTheCompanyDatabase(Exception x) => x?.GetBaseException() is SqlException
            || x is TypeInitializationException t && t.TypeName == typeof(PrilaDex.Handel.Dal.TradeDbContext).FullName;

        [Fact]
        public void BusinessDay_TheDayBeforeSkipsWeekendsAndPolishHolidays()
        {
            var days = container.Resolve<IBusinessDaysService>();

            // Wednesday gives Tuesday. Tuesday 12 November gives Friday 8, passing the 11 November
            // holiday and the weekend. Monday 6 May gives Thursday 2 May, passing the 3 May
            // holiday and the weekend.
            Assert.Equal(new DateTime(2024, 11, 12), days.GetPrecedingBusinessDay(new DateTime(2024, 11, 13)));
            Assert.Equal(new DateTime(2024, 11, 8), days.GetPrecedingBusinessDay(new DateTime(2024, 11, 12)));
            Assert.Equal(new DateTime(2024, 5, 2), days.GetPrecedingBusinessDay(new DateTime(2024, 5, 6)));
        }

        /// <summary>The daily rates of a currency are read from the trade database's rates (017's CurrencyRateRepository).</summary>
        [Fact]
        public void CurrencyRates_ABlankCodeIsRefusedAndACurrencysRatesAreReadFromTheTradeDatabase()
        {
            var service = container.Resolve<ICurrencyRateService>();

            // A code of a single space is refused with ArgumentException before any database
            // access.
            Assert.Throws<ArgumentException>(() => service.GetPreviousWorkingDayCurrencyRates(" ", new DateTime(2024, 11, 12), new DateTime(2024, 11, 12), ECurrencyTable.Any));
            // A valid code goes on to the repository and so to the absent server.
            Assert.True(FromTheCompanyDatabase(ShellCommonContractsTests.OnAnAbsentCompanyServer(() =>
                service.GetPreviousWorkingDayCurrencyRates("EUR", new DateTime(2024, 11, 10), new DateTime(2024, 11, 14), ECurrencyTable.NBP_A))));
        }

        /// <summary>The service's rules on the rates the database answered (given here).</summary>
        [Fact]
        public void CurrencyRates_EachDayTakesThePrecedingBusinessDaysRateOrNone_TwoRatesOfADayAreRefused()
        {
            // This rate carries a time of day, 11:45, yet still serves the days whose preceding
            // business day is the 8th.
            var friday = new CurrencyRateDTO { Date = new DateTime(2024, 11, 8, 11, 45, 0) };
            var tuesday = new CurrencyRateDTO { Date = new DateTime(2024, 11, 12) };
            var stored = new List<CurrencyRateDTO> { friday, tuesday };
            // The fake repository answers every read with the stored list, whatever the currency.
            // The real business days service decides which day's rate each date takes.
            var service = new CurrencyRateService(Fakes.Fake<ICurrencyRateRepository>(("ReadCurrencyRates", a => stored)), container.Resolve<IBusinessDaysService>());

            // Traced: the start's 15:00 is dropped and the keys run over days 10 to 14. The 10th
            // (Sunday) and the 12th both fall back to Friday the 8th; the 13th takes Tuesday the
            // 12th; the 14th needs the 13th, which has no rate, so it maps to null.
            var byDay = service.GetPreviousWorkingDayCurrencyRates("EUR", new DateTime(2024, 11, 10, 15, 0, 0), new DateTime(2024, 11, 14), ECurrencyTable.NBP_A);

            Assert.Equal(new[] { 10, 11, 12, 13, 14 }, byDay.Keys.Select(d => d.Day));
            Assert.Same(friday, byDay[new DateTime(2024, 11, 10)]);
            Assert.Same(friday, byDay[new DateTime(2024, 11, 12)]);
            Assert.Same(tuesday, byDay[new DateTime(2024, 11, 13)]);
            Assert.Null(byDay[new DateTime(2024, 11, 14)]);

            // A second rate on the 12th, at noon, gives that day two rates; asking for the 13th
            // needs the 12th and throws.
            stored.Add(new CurrencyRateDTO { Date = new DateTime(2024, 11, 12, 12, 0, 0) });
            var twice = Assert.Throws<MultipleCurrencyRatesException>(() => service.GetPreviousWorkingDayCurrencyRates("USD", new DateTime(2024, 11, 13), new DateTime(2024, 11, 13), ECurrencyTable.Any));
            // The message gives the count of rates, (2), and the currency asked, USD, which the
            // fake ignores when returning rates.
            Assert.Contains("(2) kurs waluty USD", twice.Message);
        }

        [Fact]
        public void BankAccounts_AnAccountNumberWithoutABankCodeLeavesTheContractorAsItIs()
        {
            // Picks the bank account service out of every registered IDataOperationsService by its
            // concrete type; Single requires exactly one such registration.
            var service = container.ResolveAll<IDataOperationsService>().OfType<BankAccountsDataOperationsService>().Single();
            var data = XDocument.Parse("<Contractor><BankAccounts><BankAccount><AccountNo>12</AccountNo></BankAccount></BankAccounts></Contractor>");

            // Builds a ValueChanged operation on the bank accounts list carrying the changed field
            // and its path in EventParams.
            ExecuteOperationArgs Changed(string field, string path) => new ExecuteOperationArgs("/Contractor/BankAccounts", "ValueChanged", data,
                new Dictionary<string, object> { ["EventParams"] = new ExecuteEventOperationParams { FieldName = field, FieldPath = path, NewValue = "12" } });

            // The account number 12 has no bank code, so the result has no errors and no data,
            // meaning the contractor document is not replaced.
            var changed = service.ExecuteOperation(Changed("BankAccounts", "/Contractor/BankAccounts/BankAccount[1]/AccountNo"));
            Assert.False(changed.HasErrors);
            Assert.Null(changed.ResultData);
            // A change of another field also returns no data.
            Assert.Null(service.ExecuteOperation(Changed("Nip", "/Contractor/Nip")).ResultData);
            // Without EventParams the operation ends with errors.
            Assert.True(service.ExecuteOperation(new ExecuteOperationArgs("/Contractor", "ValueChanged", data)).HasErrors);
        }

        /// <summary>
        /// Builds a ValueChanged operation on the contractor with EventParams for a field directly
        /// under /Contractor, giving its old and new values.
        /// </summary>
        static ExecuteOperationArgs ContractorChanged(XDocument data, string field, object oldValue, object newValue) => new ExecuteOperationArgs("/Contractor", "ValueChanged", data,
            new Dictionary<string, object> { ["EventParams"] = new ExecuteEventOperationParams { FieldName = field, FieldPath = "/Contractor/" + field, OldValue = oldValue, NewValue = newValue } });

        /// <summary>
        /// The contractor form's field rules through the engine: a natural person takes the contact person's name; a new
        /// name becomes the code unless the contractor is on documents, which the company database tells.
        /// </summary>
        [Fact]
        public void ContractorFieldRules_ANaturalPersonTakesTheContactsNameAndTheCodeFollowsTheNameUnlessOnDocuments()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            var data = XDocument.Parse("<Contractor><Id>5</Id><Name>Nowak</Name><Shortcut>Nowak</Shortcut><Subject>Osoba fizyczna</Subject><ContactPerson><FirstName>Jan</FirstName><SurName>Nowak</SurName></ContactPerson></Contractor>");

            // Switching to a natural person copies the contact person's first name and surname to
            // the contractor and empties the contact's first name.
            var person = engine.ExecuteOperation(ContractorChanged(data, "Subject", "Firma", "Osoba fizyczna")).ResultData.GetXDocument().Root;
            Assert.Equal(("Jan", "Nowak", ""), ((string)person.Element("FirstName"), (string)person.Element("SurName"), (string)person.Element("ContactPerson").Element("FirstName")));
            // A name change must ask the database whether the contractor is on documents, so it
            // fails at the server.
            Assert.IsType<SqlException>(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => engine.ExecuteOperation(ContractorChanged(data, "Name", "Nowak", "Nowak i Syn"))));
        }

        /// <summary>The contractor form's fields shown by the engine's UI metadata: a natural person's own names, the contact's hidden.</summary>
        [Fact]
        public void ContractorFieldVisibility_ANaturalPersonShowsItsOwnNamesAndHidesTheContacts()
        {
            // Asks the engine's UI metadata service for the contractor form's layout with only
            // Subject set, and returns the metadata XML.
            string Visible(string subject) => container.Resolve<IMainUIMetadataService>().GetUIMetadata(new ExecuteUIOperationArgs("/Contractor", "GetUIMetadata", "<UIMetadata />",
                XDocument.Parse("<Contractor><Subject>" + subject + "</Subject></Contractor>"), "Subject", new Dictionary<string, object>())).UIMetadata;
            // Finds the Field whose DataXPath equals the path and reads its IsVisible attribute;
            // Single throws if the field is missing or repeated.
            bool IsVisible(string metadata, string path) => (bool)XDocument.Parse(metadata).Root.Elements("Field").Single(f => (string)f.Attribute("DataXPath") == path).Attribute("IsVisible");

            var person = Visible("Osoba fizyczna");
            Assert.True(IsVisible(person, "/Contractor/FirstName"));
            Assert.False(IsVisible(person, "/Contractor/ContactPerson/SurName"));
            var company = Visible("Firma");
            Assert.False(IsVisible(company, "/Contractor/FirstName"));
            Assert.True(IsVisible(company, "/Contractor/ContactPerson/SurName"));
        }

        /// <summary>
        /// The contractor form's checks: they ask the company database first; on the database's answers (given here) a wrong
        /// NRB is a warning and an account given twice an error.
        /// </summary>
        [Fact]
        public void ContractorValidation_AsksTheCompanyDatabaseAndWarnsOfAWrongNrbAndRefusesAnAccountGivenTwice()
        {
            // Accounts 1 and 2 are the same number, the second with a PL prefix; account 3 differs
            // from them only in its last digit.
            var data = XDocument.Parse("<Contractor><Id>5</Id><Shortcut>Nowak</Shortcut><Name>Nowak</Name><MainAddress><Country>PL</Country></MainAddress>" +
                "<ContractorsGroupPermissions><ContractorsGroupPermission><HasRight>true</HasRight></ContractorsGroupPermission></ContractorsGroupPermissions><BankAccounts>" +
                "<BankAccount><Position>1</Position><AccountNo>61109010140000071219812874</AccountNo></BankAccount>" +
                "<BankAccount><Position>2</Position><AccountNo>PL61109010140000071219812874</AccountNo></BankAccount>" +
                "<BankAccount><Position>3</Position><AccountNo>61109010140000071219812875</AccountNo></BankAccount></BankAccounts></Contractor>");
            // Each call gives the operation a fresh copy of the data, with IsEdited set, so no run
            // sees changes made by an earlier one.
            ExecuteOperationArgs Validation() => new ExecuteOperationArgs("/Contractor", "Validation", new XDocument(data), new Dictionary<string, object> { ["IsEdited"] = true });
            // Through the engine, validation reads the company database first and fails at the
            // server.
            Assert.True(FromTheCompanyDatabase(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => container.Resolve<IMainDataOperationsService>().ExecuteOperation(Validation()))));

            // Fakes registered in a child container replace the database-backed repositories only
            // for services resolved from it; the parameters fake sets the shortcut length limit to
            // 20.
            var answered = container.CreateChildContainer();
            answered.RegisterInstance(Fakes.Fake<PrilaDex.Common.Metadata.API.Repositories.IParametersRepository>(("MaxContractorShortcutLength", a => 20)));
            answered.RegisterInstance(Fakes.Fake<PrilaDex.Common.Metadata.API.Repositories.IContractorTradeDataRepository>());
            answered.RegisterInstance(Fakes.Fake<PrilaDex.Common.Metadata.API.Repositories.IFkIntegrationSettingsRepository>());
            var messages = answered.Resolve<ContractorDataOperationsService>().ExecuteOperation(Validation()).Messages;

            // The third account fails the NRB check and gets a warning, not an error.
            Assert.Contains(messages, m => m.Severity == MessageSeverity.Warning && m.Message.Contains("'61109010140000071219812875' nie jest prawidłowym numerem NRB"));
            // The PL prefix does not make account 2 a different account: the repeat is reported as
            // exactly one error.
            Assert.Single(messages, m => m.Severity == MessageSeverity.Error && m.Message.EndsWith("Powtórzono rachunek: 61109010140000071219812874"));
        }

        /// <summary>
        /// A card index's search-column filter from the Shell: its form (011's check) refuses OK with no column ticked; the
        /// ticked set is read from the logged-on user's layouts in the company database. (A grid's columns hold WPF
        /// converters, which Mono does not load: the test's card index has none; the modules, which take the log-on, are left out.)
        /// </summary>
        [Fact]
        public void SearchColumnFilter_TheFormRefusesNoColumn_TheTickedSetIsTheUsers()
        {
            // A shell without modules, so nothing takes the log-on; this local container hides the
            // class's field within the test.
            var shell = new HeadlessShell();
            shell.Run();
            var container = shell.Container.GetContainer();
            var filter = container.Resolve<ISearchColumnFilter>();
            // The fake source answers only its DescriptionName getter; the last constructor
            // argument is null.
            var viewModel = new CardIndexViewModel(Fakes.Fake<ICardIndexQueryableSource>(("get_DescriptionName", a => "Kontrahenci")),
                container.Resolve<PrilaDex.App.Interfaces.IApplicationInfo>(), container.Resolve<Prism.Events.IEventAggregator>(), null);
            MetadataForm shown = null;

            // Filtering is available for this card index's description name.
            Assert.True(filter.CanExecuteSearchColumnFilter(viewModel.Source.DescriptionName));
            // While the returned scope lives, every form shown is answered OK and kept in shown.
            // With no column ticked the filter returns false, and the form keeps its refusal in
            // Messages.
            using (FormUser.Answering(form => { shown = form; return MessageResult.OK; }))
                Assert.False(filter.ExecuteSearchColumnFilter(viewModel));
            Assert.Equal("Przynajmniej jedna kolumna powinna być zaznaczona.", shown.Messages);
            // With no user logged on, applying the settings returns false without reaching the
            // database.
            Assert.False(filter.ApplySearchColumnSettings(viewModel));
            var login = (LoginService)container.Resolve<ILoginService>();
            // With user 7 logged on, applying reads that user's layouts and so fails at the
            // server.
            login.LogOn(new User { Id = 7 });
            try
            {
                Assert.IsType<SqlException>(ShellCommonContractsTests.OnAnAbsentCompanyServer(() => filter.ApplySearchColumnSettings(viewModel))?.GetBaseException());
            }
            finally
            {
                // Logs off in finally so the user does not stay logged on even when the assertion
                // fails.
                login.LogOff();
            }
        }

        /// <summary>The other modules' reading of the interest settings runs the form's Read: the rates from the company database; a failed Read is told with its messages.</summary>
        [Fact]
        public void ChargingInterest_TheSettingsAreReadFromTheCompanyDatabaseAndOneNotifierReachesItsSubscribers()
        {
            // Reading the settings runs the form's Read, which goes to the company database.
            var read = ShellCommonContractsTests.OnAnAbsentCompanyServer(() => container.Resolve<IChargingInterestSettingsService>().GetChargingInterestSettings(ChargingInterestSubject.Company));
            Assert.IsType<SqlException>(read);
            // A factory whose engine resolves to null: the Read cannot run, and the exception
            // joins a heading and the missing-service line with Environment.NewLine.
            var noEngine = new ChargingInterestSettingsService(new PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools.MetadataDTOFactory(new Lazy<IMainDataOperationsService>(() => null)));
            Assert.Equal("Błąd odczytu ustawień naliczania odsetek:" + Environment.NewLine + "Brak usługi wykonującej operację 'Read'.",
                Assert.Throws<ChargingInterestSettingsException>(() => noEngine.GetChargingInterestSettings(ChargingInterestSubject.Company)).Message);

            var heard = 0;
            // The handler is added through one resolve and the event fired through another; a
            // count of one shows both reach the same subscribers and the handler runs once.
            container.Resolve<IChargingInterestChangeService>().ChargingInterestChanged += (sender, e) => heard++;
            container.Resolve<IChargingInterestChangeService>().FireChargingInterestChangeEvent();
            Assert.Equal(1, heard);
        }

        /// <summary>
        /// The interest settings form saves its suggested defaults and reads them back under the keys and name it saves them
        /// under; it shows the rates of the subject asked (the database's answers given here).
        /// </summary>
        [Fact]
        public void ChargingInterest_TheFormReadsBackTheDefaultsItSavedAndTheSubjectsRates()
        {
            // Backs the fake settings repository: SaveSettings appends, and ReadSetting finds a
            // row by the app, key and name in arguments 1 to 3. A read-back works only if Update
            // and Read use the same triple.
            var saved = new List<PrilaDex.Common.Interfaces.Entities.CommonUserSetting>();
            var answered = container.CreateChildContainer();
            answered.RegisterInstance(Fakes.Fake<PrilaDex.Common.Interfaces.Entities.ICommonUserSettingsRepository>(
                ("SaveSettings", a => { saved.AddRange((IList<PrilaDex.Common.Interfaces.Entities.CommonUserSetting>)a[0]); return null; }),
                ("ReadSetting", a => saved.SingleOrDefault(x => (x.App, x.SettingKey, x.SettingName) == ((string)a[1], (string)a[2], (string)a[3])))));
            // The rates fake returns one row with Id 3 and takes its InterestSubject from the
            // subject argument, cast to short.
            answered.RegisterInstance(Fakes.FakeWithEmptyLists<PrilaDex.Common.Business.Interfaces.Metadata.Repositories.IStatutoryInterestRateRepository>(("GetStatutoryInterestRatetData", a =>
                new[] { new PrilaDex.Common.Business.Interfaces.ChargingInterest.Entity.StatutoryInterestRateEntity { Id = 3, Yearly = 11.25m, InterestSubject = (short)(ChargingInterestSubject)a[0] } })));
            var form = answered.Resolve<PrilaDex.Common.Business.ApplicationLayer.Server.ChargingInterest.Services.ChargingInterestDataOperationsService>();
            var subject = new Dictionary<string, object> { ["ChargingInterestSubject"] = ChargingInterestSubject.NaturalPerson };

            // Update saves the suggested defaults for the natural person subject; Read with the
            // same subject must find them.
            form.ExecuteOperation(new ExecuteOperationArgs("/ChargingInterest", "Update", XDocument.Parse(
                "<ChargingInterest><SuggestedPaymentDate>14</SuggestedPaymentDate><SuggestedChargingInterestMethod>1</SuggestedChargingInterestMethod><SuggestedInterestRate>12</SuggestedInterestRate></ChargingInterest>"), subject));
            var read = form.ExecuteOperation(new ExecuteOperationArgs("/ChargingInterest", "Read", null, subject)).ResultData.GetXDocument().Root;

            Assert.Equal(("14", "1", "12"), ((string)read.Element("SuggestedPaymentDate"), (string)read.Element("SuggestedChargingInterestMethod"), (string)read.Element("SuggestedInterestRate")));
            // The read row carries Id 3 and subject 1, the natural person subject the form passed
            // to the rates repository.
            Assert.Equal(("3", "1"), ((string)read.Descendants("Id").Single(), (string)read.Descendants("InterestSubject").Single()));
        }

        /// <summary>The interest settings form through the engine: a row added, yearly and daily kept in step, too large a rate refused.</summary>
        [Fact]
        public void ChargingInterest_TheFormAddsARowKeepsYearlyAndDailyInStepAndRefusesTooLargeARate()
        {
            var engine = container.Resolve<IMainDataOperationsService>();
            // Adding a row to an empty form gives one rate row whose period type is R.
            var data = engine.ExecuteOperation(new ExecuteOperationArgs("/ChargingInterest", "AddItemToList", XDocument.Parse("<ChargingInterest />"))).ResultData;
            Assert.Equal("R", (string)data.GetXDocument().Descendants("InterestPeriodType").Single());
            // Each call starts from the added row, not from the previous change, sets one field
            // and sends ValueChanged for the first rate row, returning the engine's document.
            XDocument Changed(string field, decimal value)
            {
                var row = XDocument.Parse(data.ToString());
                row.Descendants("StatutoryInterestRate").Single().SetElementValue(field, value);
                return engine.ExecuteOperation(new ExecuteOperationArgs("/ChargingInterest", "ValueChanged", row, new Dictionary<string, object>
                {
                    ["EventParams"] = new ExecuteEventOperationParams { FieldName = field, FieldPath = "/ChargingInterest/StatutoryInterestRatesData/StatutoryInterestRate[1]/" + field, NewValue = value },
                })).ResultData.GetXDocument();
            }

            // Yearly 13.3225 gives a daily 0.0365, since 13.3225 / 365 = 0.0365; daily 1 gives a
            // yearly 365.
            Assert.Equal(0.0365m, decimal.Parse(Changed("Yearly", 13.3225m).Descendants("Daily").Single().Value, System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(365m, decimal.Parse(Changed("Daily", 1m).Descendants("Yearly").Single().Value, System.Globalization.CultureInfo.InvariantCulture));
            // A daily rate of 30 (yearly 10950) fails validation with a single message naming the
            // daily field.
            var tooLarge = engine.ExecuteOperation(new ExecuteOperationArgs("/ChargingInterest", "Validation", Changed("Daily", 30m)));
            Assert.Equal("Za duża wartość w polu 'Dziennie'.", Assert.Single(tooLarge.Messages).Message);
        }
    }
}
