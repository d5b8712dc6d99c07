/*
 * Runs the payment-notification module inside a headless shell whose container is built once and
 * shared by every test. The tests check the licence gate on card-index operations and on log-on,
 * and drive the notification service and the profile settings view model against a company
 * database that cannot be reached. They also check that the SQL statements and letter templates
 * shipped as resources use only the parameters, columns and placeholders the code supplies. Jobs
 * needing the database run through OnThisMachine, which swaps the static SA connection string and
 * restores it afterwards, so later tests see the string as it was.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.Validation;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Model;
using PrilaDex.PaymentNotificationSender.ViewModel;
using PrilaDex.Shell;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Common.Defs;
using Unity;
using Unity.Resolution;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 023's jobs as the shell (start/Shell) joins them: its module, created by the shell's module list, and
    /// its service and settings view model, resolved from the shell's registrations. No licence for "Powiadomienia"
    /// exists, so the tests begin behind the module's licence gate; the company database is on this machine,
    /// where no SQL Server runs.
    /// </summary>
    public class PaymentNotificationsShellJobsTests
    {
        /// <summary>
        /// The container is built on first use only, so every test sees the same container, and
        /// state one test sets on a shared service (IsInitialized, a log-on) carries into the next
        /// unless that test undoes it.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell(withModules: true);
            shell.Run();
            return shell.Container.GetContainer();
        });

        /// <summary>The user's answers: every question is answered yes; what was shown is kept.</summary>
        class Messages : IShowMessage
        {
            /// <summary>
            /// Collects every error text shown, including those from the titled overload, which
            /// forwards here; the settings test clears it between steps and expects a single entry
            /// each time.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            public readonly List<string> Warnings = new List<string>();
            /// <summary>
            /// Plain messages and the full overload answer OK and are not recorded; only errors and
            /// warnings are kept.
            /// </summary>
            public MessageResult ShowMessage(string message, object owner = null) => MessageResult.OK;
            public MessageResult ShowError(string message, object owner = null) { Errors.Add(message); return MessageResult.OK; }
            public MessageResult ShowWarning(string message, object owner = null) { Warnings.Add(message); return MessageResult.OK; }
            /// <summary>
            /// Every question answers Yes, so a confirmation the view model asks for never stops
            /// the action.
            /// </summary>
            public MessageResult ShowQuestion(string message, object owner = null) => MessageResult.Yes;
            public MessageResult ShowMessage(string message, string title, object owner = null) => MessageResult.OK;
            public MessageResult ShowError(string message, string title, object owner = null) => ShowError(message, owner);
            public MessageResult ShowWarning(string message, string title, object owner = null) => ShowWarning(message, owner);
            public MessageResult ShowQuestion(string message, string title, object owner = null) => MessageResult.Yes;
            public MessageResult ShowMessage(string message, string title, PossibleResults possibleResults,
                MessageType messageType = MessageType.Information, MessageResult defaultResult = MessageResult.OK, object owner = null) => MessageResult.OK;
            public void AddMessage(string message, MessageType messageType) { }
            public void ClearMessage() { }
            public MessageResult ShowValidationResultInfo(string generalMessage, ValidationResult validationResult, string title = null,
                string actionOK = "", string actionCancel = "", MessageType messageType = MessageType.Information,
                MessageResult defaultResult = MessageResult.OK) => MessageResult.OK;
        }

        /// <summary>The company database of the log-on (the launch flow sets it), on this machine.</summary>
        static T OnThisMachine<T>(Func<T> job)
        {
            // The current string is kept before the swap so the finally puts it back even when the
            // job throws.
            var loggedOn = ConnectionStringSupplier.SAConnectionString;
            // The 3-second connect timeout bounds how long each attempt waits when nothing listens
            // on localhost.
            ConnectionStringSupplier.SAConnectionString = "Data Source=localhost;Initial Catalog=PrilaDexHM;User ID=sa;Password=;Connect Timeout=3";
            try { return job(); }
            finally { ConnectionStringSupplier.SAConnectionString = loggedOn; }
        }

        /// <summary>
        /// Dependant names the profile this one follows; the default empty string names none.
        /// </summary>
        static NotificationProfile Profile(int id, string name, string dependant = "") =>
            new NotificationProfile { Id = id, Name = name, IsActive = true, DueDays = 5, Dependant = dependant, TemplateHtml = "<title>@dokument_numer@</title>" };

        [Fact]
        public void ThePaymentsCardIndexGetsNoOperationsWithoutTheLicenceForNotifications()
        {
            var c = Shell.Value;
            // Without the licence the switch hides payment notifications, so the register gives no
            // menu operations for the payments card index or the contractors card index.
            Assert.False(c.Resolve<IHMFCardIndexFeaturesSwitch>().VisibilityPaymentNotification);
            var register = c.Resolve<ICardIndexMenuOperationsRegister>();
            Assert.Empty(register.GetMenuOperations("Płatności", null));
            Assert.Empty(register.GetMenuOperations("Kontrahenci", null));
        }

        [Fact]
        public void LogOnSetsTheServiceUpAgainAndAddsNoSettingsViewWithoutTheLicence()
        {
            var c = Shell.Value;
            var service = c.Resolve<IPaymentNotificationService>();
            // Set to true first, so a false value afterwards can only come from the log-on
            // resetting it.
            service.IsInitialized = true;
            var login = (LoginService)c.Resolve<ILoginService>();
            // Record.Exception keeps a failure inside LogOn from ending the test before the
            // finally logs off again, which keeps the shared container logged off for the other
            // tests.
            var error = Record.Exception(() => login.LogOn(new User { Id = 1, Login = "ADMIN" }));
            try
            {
                Assert.False(service.IsInitialized);
                // Under Mono the settings view (a WPF control) does not load where the handler names it; it is
                // added only with the licence, which the switch refuses (the test above).
                Assert.True(error == null || error is TypeLoadException, error?.ToString());
                // The cast reaches the concrete registry's SettingsViews; the ?. treats a view
                // without a node as not matching.
                Assert.DoesNotContain(((HmfViewRegistry)c.Resolve<IHmfViewRegistry>()).SettingsViews, v => v.Node?.Name == "Powiadomienia o płatnościach");
            }
            finally { login.LogOff(); }
        }

        [Fact]
        public void TheSenderGoesToTheCompanyDatabaseTheTradeProgramAndTheMailSettingsOnlyWhereItNeedsThem()
        {
            var service = Shell.Value.Resolve<IPaymentNotificationService>();
            var profile = Profile(0, "Pierwsze wezwanie");

            // First-use setup creates its table in the company database: SQL Server's own error, and not set up.
            var setUp = OnThisMachine(() => Record.Exception(() => service.InitializeDataObjects()));
            Assert.IsType<SqlException>(setUp.GetBaseException());
            Assert.False(service.IsInitialized);

            // No settlements: no reminders and no sent history, without the database.
            var none = new DataTable();
            Assert.Empty(service.GetSentNotificationsInfo(new[] { profile }, none));
            // The empty dependants map and default config are enough here, and the call runs
            // outside OnThisMachine.
            Assert.Empty(service.GetNotifications(profile, none, new Dictionary<int, List<NotificationProfile>>(), new NotificationConfig()));
            // A profile not yet saved is deleted without it.
            Assert.True(service.DeleteProfile(profile));

            // The message's company data come from the trade program's XFactory (none here); the mail settings
            // from the company database's configuration.
            var n = new Notification { Definition = profile, DocumentNumber = "FVS 1/2026", ContractorAppNo = "" };
            // RuntimeBinderException is the error C# raises when a dynamic member access cannot be
            // bound; the empty dictionary is passed as the second argument.
            Assert.IsType<Microsoft.CSharp.RuntimeBinder.RuntimeBinderException>(Record.Exception(() => service.GenerateMessage(n, new Dictionary<string, string>())));
            n.Title = n.Content = "Wezwanie";
            n.Email = "kontrahent@localhost";
            // With title, content and a recipient address set, the send is expected to end in
            // BadResultException.
            Assert.IsType<BadResultException>(Record.Exception(() => service.SendMessage(n)));
        }

        [Fact]
        public void TheSettingsViewRefusesAWrongProfileSavesTheRightOneAndKeepsAProfileThatAnotherFollows()
        {
            var messages = new Messages();
            // DependencyOverride replaces only the IShowMessage the view model gets, so the errors
            // and warnings it shows land in messages while every other dependency comes from the
            // shell's registrations.
            var vm = Shell.Value.Resolve<ProfileConfigurationVM>(new DependencyOverride<IShowMessage>(messages));
            // Profile 2 names profile 1 as its dependant, so profile 1 is followed by another;
            // this is what later stops its deletion.
            foreach (var p in new[] { Profile(1, "Pierwsze wezwanie"), Profile(2, "Ostateczne wezwanie", "Pierwsze wezwanie") })
                vm.Profiles.Add(p);

            vm.NewProfile();
            var draft = vm.EditedProfile;
            vm.NewProfile();
            // A second NewProfile keeps the same draft rather than replacing it, so edits to draft
            // are edits to the profile being saved.
            Assert.Same(draft, vm.EditedProfile);
            Assert.True(vm.SaveCommand.CanExecute(null));

            // A name taken, a predecessor that does not exist, a wrong copy address, no template: nothing is saved.
            draft.Name = "Pierwsze wezwanie";
            // The spaces around the name do not reach the refusal text, which names the profile as
            // "Brak", so the name is trimmed before the lookup.
            draft.Dependant = " Brak ";
            // One valid and one invalid entry in the comma-separated list are enough for the
            // copy-address rule to fail.
            draft.EmailCC = "ksiegowosc@firma.pl, zly adres";
            vm.SaveCommand.Execute(null);
            // All four faults arrive in one error message, so the checks gather every failing rule
            // before showing anything; Assert.Single also proves no second message was shown.
            var refused = Assert.Single(messages.Errors);
            Assert.Contains("Nazwa musi byc unikalna", refused);
            Assert.Contains("Nie istnieje zdefiniowany profil o nazwie Brak.", refused);
            Assert.Contains("Adresy DW zawiera nieprawidłowe adresy email.", refused);
            Assert.Contains("Brak ustawionego szablonu.", refused);
            // After a refusal the view model stays in edit mode, so the draft can be corrected and
            // saved again.
            Assert.True(vm.EditMode);

            // A right one goes to the company database: SQL Server's own error is shown.
            draft.Name = "Trzecie wezwanie";
            draft.Dependant = "Ostateczne wezwanie";
            draft.EmailCC = "ksiegowosc@firma.pl";
            draft.TemplateHtml = "<title>Wezwanie</title>";
            messages.Errors.Clear();
            // The lambda returns 0 only because OnThisMachine takes a Func<T>.
            OnThisMachine(() => { vm.SaveCommand.Execute(null); return 0; });
            Assert.Contains("Błąd przy zapisywaniu profilu Trzecie wezwanie.", Assert.Single(messages.Errors));
            // The shown error carries the exception's type name, and the list still holds two
            // profiles, so a failed save adds nothing.
            Assert.Contains("SqlException", messages.Errors[0]);
            Assert.Equal(2, vm.Profiles.Count);

            // Deleting: the profile followed by another stays; a profile not yet saved goes without the database.
            vm.Profiles.Add(new NotificationProfile { Name = "Szkic" });
            // Selects profile 1, which profile 2 follows, and the unsaved draft at index 2.
            vm.Profiles[0].IsSelected = vm.Profiles[2].IsSelected = true;
            vm.DeleteProfiles();
            // Only the followed profile is warned about; the unsaved draft goes, the two saved
            // profiles stay in order, and the current profile stays on the first.
            Assert.Contains("Profil Pierwsze wezwanie nie może być usunięty.", Assert.Single(messages.Warnings));
            Assert.Equal(new[] { "Pierwsze wezwanie", "Ostateczne wezwanie" }, vm.Profiles.Select(p => p.Name));
            Assert.Equal("Pierwsze wezwanie", vm.CurrentProfile.Name);

            // The preview saves a template to a file (UTF-8), the settings read one in; a missing file changes nothing.
            var file = System.IO.Path.GetTempFileName();
            try
            {
                // The service is reached through the view model's own field, the same instance the
                // view model uses.
                vm.paymentNotificationService.SaveTemplateToFile(file, "<title>Wezwanie do zapłaty @dokument_numer@</title>");
                vm.ChangeTemplate(file);
                Assert.Equal("<title>Wezwanie do zapłaty @dokument_numer@</title>", vm.EditedProfile.TemplateHtml);
                // A path with no file leaves the edited template as it was.
                vm.ChangeTemplate(file + ".brak");
                Assert.Equal("<title>Wezwanie do zapłaty @dokument_numer@</title>", vm.EditedProfile.TemplateHtml);
                // CurrentProfile keeps its own template, so ChangeTemplate writes into
                // EditedProfile only.
                Assert.Equal("<title>@dokument_numer@</title>", vm.CurrentProfile.TemplateHtml);
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void EachStatementTakesOnlyTheValuesTheServiceGivesAndEachLetterOnlyThePlaceholdersItFills()
        {
            // Columns shared by the settlement select and the history select, appended to with
            // each statement's own columns.
            string[] document = { "idDok", "numerDok", "rodzajDok", "seria", "waluta", "dzial", "katalog", "wartosc", "dataWystawienia", "rodzaj", "znacznik",
                "rejestr", "typDk", "nip", "ulica", "nazwaKontrahenta", "miasto", "kodPocztowy", "nrDomu", "nrLokalu" };
            // Each entry names a statement in the Db resources, the parameters the service binds
            // to it and the columns it reads from the result.
            var statements = new (string Name, string[] Values, string[] Columns)[]
            {
                ("Settlements_SelectAll", new[] { "@userId" }, document.Concat(new[] { "termin_platnosci", "guidDok", "kodKontrahenta", "email", "osFiz", "doRozliczenia", "typOdsetek", "procent" }).ToArray()),
                ("Settlements_SelectAll_AdditionalFieldEmail", new[] { "@userId" }, new[] { "email", "doRozliczenia" }),
                ("InterestStakes_SelectAll", new string[0], new[] { "napis", "transHandl" }),
                ("SentNotificationsInfo", new[] { "@operation_info", "@profileName", "@ids" }, new[] { "id" }),
                ("InvoicePdfData_Select", new[] { "@docId" }, new[] { "pdfTresc", "pdfNazwa" }),
                ("NotificationHistory_Select", new[] { "@userId", "@attachmentPrefix", "@operationInfo", "@attachmentName", "@startDate", "@endDate" },
                    document.Concat(new[] { "dataWyslania", "tresc", "opis", "typ", "kontrahentKod" }).ToArray()),
                ("NotificationHistory_UpdateName", new[] { "@oldName", "@newName", "@oldOperationInfo" }, new string[0]),
                ("NotificationHistory_UpdateAttachment", new[] { "@oldName", "@newName", "@newDescription", "@operationInfo" }, new string[0]),
            };
            foreach (var (name, values, columns) in statements)
            {
                // The dimension's name is written into the text (its spaces as '#') before the statement runs.
                var sql = PrilaDex.PaymentNotificationSender.Resources.Db.Db.ResourceManager.GetString(name).Replace("@dim_name@", "Blokuj");
                // The regex takes each @name not preceded by @ or a word character, so @@
                // variables are skipped; the placeholder is replaced first, since "@dim_name@"
                // would otherwise match as "@dim_name". Every parameter found must be among the
                // bound values; a value that is bound but never used passes.
                Assert.Subset(new HashSet<string>(values), new HashSet<string>(Regex.Matches(sql, @"(?<![@\w])@\w+").Cast<Match>().Select(m => m.Value)));
                // Each column must follow AS or a dot, as an alias or a qualified name, and the
                // closing \b stops a longer name from counting: "AS doRozliczenia" matches, "AS
                // doRozliczeniaX" does not.
                Assert.All(columns, column => Assert.Matches(@"(\bAS\s+|\.)" + column + @"\b", sql));
            }

            // The placeholders the service fills into a letter.
            var filled = new HashSet<string> { "@data_wystawienia@", "@kontrahent@", "@dokument_numer@", "@dokument_termin@", "@dokument_waluta@", "@dokument_do_zapłaty@",
                "@kwota_odsetek@", "@firma_nazwa@", "@firma_adres@", "@firma_kod_pocztowy@", "@firma_miejscowosc@", "@użytkownik@", "@konto_bankowe@" };
            foreach (var letter in new[] { "Powiadomienie", "Pierwsze_wezwanie", "Ostateczne_wezwanie" })
            {
                var html = PrilaDex.PaymentNotificationSender.Resources.Templates.Templates.ResourceManager.GetString(letter);
                // Every template must carry a non-empty title element.
                Assert.Matches("<title>[^<]+</title>", html);
                // The pattern takes text between two @ with no whitespace or angle brackets, such
                // as "@dokument_numer@"; each one found must be in the filled set, so no letter
                // uses a placeholder the service leaves unfilled.
                Assert.Subset(filled, new HashSet<string>(Regex.Matches(html, "@[^@\\s<>]+@").Cast<Match>().Select(m => m.Value)));
            }
        }
    }
}
