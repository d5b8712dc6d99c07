/*
 * Drives Windows Forms parts of the documents system inside the test process: the obsolete plug-in
 * update prompt, the JPK report list and loader, the read-only check for anonymized documents, the
 * import rights check, the SMTP settings panel, the foreign signature wizard and the line's
 * licence check. Modal dialogs are handled by a WinForms Timer started before the dialog opens.
 * Its Tick runs on the dialog's message loop, finds the open form, operates its controls, records
 * what it saw and closes the form through DialogResult; the assertions run only after the dialog
 * returns. WithoutLogOnDialog clears the static LoginRequired field around calls that could
 * otherwise raise a log-on window. The JPK tests build folder trees of small report files in the
 * temp folder and delete them afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.Documents.UI;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem.UI.Forms;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.JpkReports.Documents.UI.Controls;
using PrilaDex.MailSettings.UI;
using PrilaDex.Sign.UI.Controls;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Symfonia.Common.Users;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>005's jobs that run here: the plug-in update prompt, the JPK conversion list, the documents' read-only indicator, the import's rights check.</summary>
    public class DocumentsSystemUIJobsTests
    {
        /// <summary>A documents-system plug-in as the program loads them (from its *.dll): a name and a version.</summary>
        private class Plugin : IDocumentsSystemPlugin
        {
            /// <summary>
            /// The version string goes through System.Version, so it must have a form such as
            /// "2.1"; each instance gets a new Identifier.
            /// </summary>
            public Plugin(string name, string version)
            {
                Name = name;
                CurrentVersion = new PluginVersion(new Version(version));
            }

            public Guid Identifier { get; } = Guid.NewGuid();
            public string Name { get; }
            public PluginVersion CurrentVersion { get; }
            public IApplicationExtension Extension => null;
            /// <summary>
            /// Every resource step succeeds with a CResult named after the call, and the
            /// target-version upgrade reports itself final.
            /// </summary>
            public IResult InstallResources() => new CResult("InstallResources");
            public IResult UpgradeResources(PluginVersion installedVersion) => new CResult("UpgradeResources");
            public IResult UpgradeResources(ApplicationVersion targetApplicationVersion, out bool final) { final = true; return new CResult("UpgradeResources"); }
            public IResult RegisterResources() => new CResult("RegisterResources");
            public IResult SetSubjectKinds() => new CResult("SetSubjectKinds");
            public IResult UnregisterResources() => new CResult("UnregisterResources");
        }

        /// <summary>Runs the prompt; while its window is open, checks the rows named and presses Execute (or Cancel when none).</summary>
        private static ICollection<InstalledPlugin> Ask(ICollection<InstalledPlugin> offered, params string[] check)
        {
            // Collects the Execute button's Enabled state twice: once before any row is touched
            // and once after the rows are checked.
            var enabled = new List<bool>();
            // This is the Windows Forms timer, whose Tick runs on the UI thread, so it fires while
            // the modal prompt's message loop is pumping.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<DocumentsSystemPluginListForUpdateForm>().FirstOrDefault();
                // Ticks before the prompt is shown are ignored; the first tick that finds it
                // visible stops the timer, so the form is operated only once.
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                // Nothing here may throw inside the dialog's message loop: what is seen is kept and asserted after.
                var execute = (Button)form.Controls.Find("btnExecute", true).Single();
                enabled.Add(execute.Enabled);
                foreach (ListViewItem item in ((ListView)form.Controls.Find("elvToInstall", true).Single()).Items)
                    item.Checked = check.Contains(item.SubItems[1].Text);
                enabled.Add(execute.Enabled);
                // Closes the prompt as OK when Execute is enabled, meaning at least one row is
                // checked, and otherwise as Cancel.
                form.DialogResult = execute.Enabled ? DialogResult.OK : DialogResult.Cancel;
            };
            timer.Start();
            try
            {
                // Blocks until the timer closes the prompt.
                ICollection<InstalledPlugin> chosen = ApplicationUIManager.PerformObsoleteDocumentsSystemPluginAsk(offered);
                // Execute is enabled only once a row is checked.
                Assert.Equal(new[] { false, check.Length > 0 }, enabled);
                return chosen;
            }
            finally
            {
                // The timer is disposed even if the prompt throws, so a leftover tick cannot act
                // on another test's form.
                timer.Dispose();
            }
        }

        [Fact]
        public void ThePluginPromptReturnsThePluginsTheUserChecks()
        {
            var kept = new InstalledPlugin(new Plugin("Faktury", "2.1"));
            var other = new InstalledPlugin(new Plugin("Umowy", "1.0"));

            Assert.Equal(new[] { kept }, Ask(new[] { kept, other }, "Faktury"));
            // With no row checked the prompt closes as Cancel and nothing is returned.
            Assert.Empty(Ask(new[] { kept, other }));
            // Nothing offered: no window, nothing returned.
            Assert.Empty(ApplicationUIManager.PerformObsoleteDocumentsSystemPluginAsk(new List<InstalledPlugin>()));
        }

        /// <summary>
        /// Writes a minimal JPK report: a header with the form code, variant 3 and January 2020 as
        /// the period, plus the subject's tax number. Missing folders are created first.
        /// </summary>
        private static void WriteJpk(string path, string nip, string formCode)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path,
                "<JPK xmlns=\"http://jpk.mf.gov.pl/wzor/2016/10/26/10261/\"><Naglowek><KodFormularza kodSystemowy=\"" + formCode + " (3)\">" + formCode + "</KodFormularza>"
                + "<WariantFormularza>3</WariantFormularza><CelZlozenia>1</CelZlozenia><DataOd>2020-01-01</DataOd><DataDo>2020-01-31</DataDo></Naglowek>"
                + "<Podmiot1><IdentyfikatorPodmiotu><NIP>" + nip + "</NIP><PelnaNazwa>Firma</PelnaNazwa></IdentyfikatorPodmiotu></Podmiot1></JPK>");
        }

        [Fact]
        public void TheConversionListShowsTheJpkReportsOfTheFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "h29-jpk-" + Guid.NewGuid().ToString("N"));
            try
            {
                // The layout is root, then company, then module, then file, which the list and the
                // loader scan.
                WriteJpk(Path.Combine(root, "FirmaA", "VAT", "styczen.xml"), "5260250995", "JPK_VAT");
                WriteJpk(Path.Combine(root, "FirmaB", "KR", "rok.xml"), "1234563218", "JPK_KR");
                // The gate folder's files and an XML that is no JPK report are not listed.
                WriteJpk(Path.Combine(root, "FirmaA", "VAT", "gate", "styczen.xml"), "5260250995", "JPK_VAT");
                File.WriteAllText(Path.Combine(root, "FirmaA", "VAT", "inny.xml"), "<Faktura/>");

                using (var list = new JpkWizConversionList())
                {
                    // Each call rescans the given folder and replaces the previous list.
                    list.SetConversionData(root);
                    Assert.Equal(2, list.JpkCount());
                    // File names are listed without the .xml extension.
                    Assert.Equal(new[] { "rok", "styczen" }, list.Jpks.Select(j => j.FileName).OrderBy(n => n));
                    Assert.Equal(new[] { "1234563218", "5260250995" }, list.Jpks.Select(j => j.TaxPayerNip).OrderBy(n => n));

                    // Giving one company's folder as the root narrows the list to that company's
                    // reports.
                    list.SetConversionData(Path.Combine(root, "FirmaB"));
                    Assert.Equal("JPK_KR", list.Jpks.Single().FormCode);

                    // A folder that is not there: an empty list.
                    list.SetConversionData(Path.Combine(root, "brak"));
                    Assert.Equal(0, list.JpkCount());
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TheJpkLoaderKeepsToTheFilterRepositoryAndModule()
        {
            string root = Path.Combine(Path.GetTempPath(), "h29-jpk-" + Guid.NewGuid().ToString("N"));
            try
            {
                WriteJpk(Path.Combine(root, "FirmaA", "VAT", "a.xml"), "5260250995", "JPK_VAT");
                WriteJpk(Path.Combine(root, "FirmaA", "KR", "b.xml"), "5260250995", "JPK_KR");
                WriteJpk(Path.Combine(root, "FirmaB", "VAT", "c.xml"), "1234563218", "JPK_VAT");

                // The lower-case "firmaa" still selects the FirmaA folder, so the repository
                // filter compares names without regard to case.
                var filter = new JpkFilter { Repository = "firmaa" };
                var loader = new JpkLoader(filter);
                loader.LoadJpks(root);
                Assert.Equal(new[] { "a", "b" }, loader.Jpks.Select(j => j.FileName).OrderBy(n => n));

                filter.Repository = null;
                filter.Module = "VAT";
                // Called without a path, the loader scans the root from the previous call again,
                // with the changed filter.
                loader.LoadJpks();
                Assert.Equal(new[] { "a", "c" }, loader.Jpks.Select(j => j.FileName).OrderBy(n => n));

                // A fixed repository keeps its value; no report matches a module that no folder has, and the last list stays.
                filter.Repository = "FirmaB";
                // FixedRepository is set after FirmaB is assigned, so the next assignment of
                // FirmaA is ignored.
                filter.FixedRepository = true;
                filter.Repository = "FirmaA";
                filter.Module = "ZUS";
                Assert.Equal("FirmaB", filter.Repository);
                loader.LoadJpks();
                Assert.Equal(new[] { "a", "c" }, loader.Jpks.Select(j => j.FileName).OrderBy(n => n));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>A stored document with its extended features.</summary>
        private class Document : IDocument
        {
            /// <summary>
            /// Each instance gets a new identifier; the type members stay null.
            /// </summary>
            public IIdentifier Id { get; set; } = new CIdentifier(Guid.NewGuid());
            public IIdentifier TypeId => null;
            public IDocumentsType DocumentsType => null;
            public string Number { get; set; }
            public DateTime? IssueDate { get; set; }
            public string Description { get; set; }
            public Guid? PoohDocumentUUID { get; set; }
            public List<IAttachment> Attachments { get; } = new List<IAttachment>();
            public List<IDocumentSubject> Subjects { get; } = new List<IDocumentSubject>();
            public IList<IDocumentFeature> Features { get; } = new List<IDocumentFeature>();
            public void AddAttachment(IAttachment attachment) => Attachments.Add(attachment);
            public void RemoveAttachment(IAttachment attachment) => Attachments.Remove(attachment);
            public void AddSubject(IDocumentSubject subject) => Subjects.Add(subject);
        }

        /// <summary>
        /// Calls CheckReadonly the way an event would, with a null sender and an Edit action, and
        /// returns the Cancel flag the handler leaves set.
        /// </summary>
        private static bool Refused(DocumentTabControl control, IDocument document)
        {
            var args = new CancelDocumentOperationEventArgs(document, DocumentChangingAction.Edit);
            control.CheckReadonly(null, args);
            return args.Cancel;
        }

        [Fact]
        public void AnAnonymizedDocumentRefusesChangesInItsWindow()
        {
            Guid anonymized = PrilaDex.DocumentsSystem.DocumentsHierarchy.Dimensions.Anonymized.Guid;
            var other = new Document();
            // Only the third document has the Anonymized feature set to true; the other two carry
            // either a different feature or Anonymized set to false.
            other.Features.Add(new DocumentFeature(new CIdentifier(Guid.NewGuid()), true));
            var cleared = new Document();
            cleared.Features.Add(new DocumentFeature(new CIdentifier(anonymized), false));
            var anonymizedDoc = new Document();
            anonymizedDoc.Features.Add(new DocumentFeature(new CIdentifier(anonymized), true));

            // ArchiveDocControl is used through the read-only check it inherits as a
            // DocumentTabControl.
            using (var control = new ArchiveDocControl())
            {
                Assert.True(Refused(control, anonymizedDoc));
                Assert.False(Refused(control, cleared));
                Assert.False(Refused(control, other));
                // A document not yet stored has no features to read.
                Assert.False(Refused(control, new Document { Id = new CIdentifier() }));
            }
        }

        [Fact]
        public void ImportOfDocumentFilesNeedsTheImportRight()
        {
            // GetTempFileName creates an empty file, so the path exists when the import is asked
            // for it.
            string file = Path.GetTempFileName();
            try
            {
                // No company database here (no user, no rights to read): the right is not granted and no file is read.
                IResult result = null;
                WithoutLogOnDialog(() => result = DocumentsWizardService.ImportDocuments(new[] { file }));
                Assert.True(result.Error);
                // No progress window is left open, which shows the import stopped before reading
                // any file.
                Assert.Empty(Application.OpenForms.OfType<FileProgresForm>());
            }
            finally
            {
                File.Delete(file);
            }
        }
        /// <summary>
        /// Runs the action with no host listening for FLoginService.LoginRequired: no window asks for a log-on here
        /// (a documents start set up by another test would leave its log-on dialog subscribed).
        /// </summary>
        private static void WithoutLogOnDialog(Action action)
        {
            // Reads the static non-public field named LoginRequired that holds the event's
            // subscribers; GetField returns null if no such field exists, and the next line would
            // then throw.
            var field = typeof(FLoginService).GetField("LoginRequired", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            object hosts = field.GetValue(null);
            // With the field set to null, raising the event reaches no handler, so no log-on
            // window opens.
            field.SetValue(null, null);
            try
            {
                action();
            }
            finally
            {
                // The saved subscribers are put back even if the action throws, so other tests
                // keep the documents start's log-on handler.
                field.SetValue(null, hosts);
            }
        }

        [Fact]
        public void TheSmtpPanelGivesBackTheClientItShowsAndRefusesOneWithoutPassword()
        {
            WithoutLogOnDialog(() =>
            {
                using (var panel = new MailSettingsSmtpPanel())
                {
                    var errors = new List<string>();
                    // Collects every error message that the panel raises, to compare with the
                    // exception thrown later.
                    panel.OnShowError += (s, m) => errors.Add(m);

                    // Every value differs from a default, so the round trip shows that each one is
                    // carried back by GetSmtpClient.
                    var given = new System.Net.Mail.SmtpClient("mail.example.test", 465) { EnableSsl = true, Timeout = 3000, Credentials = new System.Net.NetworkCredential("jan", "tajne") };
                    panel.SetSmtpClient(given, "u1");
                    // The password was entered by another user than the one logged on (none here).
                    Assert.False(panel.CanSeePassword);
                    var client = panel.GetSmtpClient(out string owner);
                    // Comparing a single object array reports all seven values at once when any of
                    // them differs.
                    Assert.Equal(new object[] { "mail.example.test", 465, true, 3000, "jan", "tajne", "u1" },
                        new object[] { client.Host, client.Port, client.EnableSsl, client.Timeout, ((System.Net.NetworkCredential)client.Credentials).UserName, ((System.Net.NetworkCredential)client.Credentials).Password, owner });

                    // No client yet: the defaults, with no login and password, which the client refuses.
                    panel.SetSmtpClient(null, "u1");
                    Assert.True(panel.CanSeePassword);
                    // Any exception type is accepted. Its message must name the login and password
                    // field, and the same message must be the only one raised through OnShowError.
                    Exception refused = Assert.ThrowsAny<Exception>(() => panel.GetSmtpClient(out owner));
                    Assert.Contains("'Login i Hasło'", refused.Message);
                    Assert.Equal(new[] { refused.Message }, errors);
                }
            });
        }

        /// <summary>
        /// Walks the control tree depth-first and returns every descendant, without the parent
        /// itself.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
            => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void TheForeignSignatureWizardRunsToItsPerformPageWhichTellsThatNothingWasAdded()
        {
            // Forces the one-time documents start before the wizard's static _signDataProvider
            // field is read by reflection.
            Assert.NotNull(DocumentsStartedOnce.Result);
            var plugin = (ISignDataProviderPlugin)typeof(SignWizardService).GetField("_signDataProvider", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            string file = Path.Combine(Path.GetTempPath(), "h56-" + Guid.NewGuid().ToString("N") + ".cer");
            // Only the public certificate is exported, as a DER .cer file, which the wizard reads
            // from disk.
            File.WriteAllBytes(file, TestCertificates.Make("Kontrahent").Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert));
            var seen = new List<string>();
            Exception failed = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The wizard form is found by its type name.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "WizardForm");
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                // Nothing here may throw inside the dialog's message loop: what is seen is kept and asserted after.
                try
                {
                    // The navigation buttons are found by their captions once and reused on every
                    // page.
                    Button next = All(form).OfType<Button>().Single(b => b.Text == ">"), finish = All(form).OfType<Button>().Single(b => b.Text == "Zakończ");
                    next.PerformClick(); // the first source: a certificate file
                    SignFromFile fromFile = All(form).OfType<SignFromFile>().Single();
                    fromFile.SignName = "Kontrahent";
                    // The file path box is the text box with TabIndex 2 inside the SignFromFile
                    // page.
                    All(fromFile).OfType<TextBox>().Single(t => t.TabIndex == 2).Text = file;
                    // The caption of the single group box on that page becomes seen[0], which the
                    // test expects to name the from-file source.
                    seen.Add(All(form).OfType<GroupBox>().Single().Text);
                    next.PerformClick();
                    finish.PerformClick(); // the perform page: adding needs the company database, which is not here
                    // Records the text of every control on the perform page, so the outcome
                    // message and the show-error link can be found.
                    seen.AddRange(All(All(form).OfType<WizPerformSignDetails>().Single()).Select(c => c.Text));
                }
                catch (Exception ex)
                {
                    // The exception is kept and asserted after the dialog returns; the form is
                    // closed as OK in either case.
                    failed = ex;
                }
                form.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try
            {
                IResult result = null;
                using (new TemporaryMessengerPluginScope(new RecordingMessenger()))
                    WithoutLogOnDialog(() => result = plugin.ProvideAddNewForeignSignature(Guid.NewGuid()));
                Assert.Null(failed);
                // The provider itself succeeds even though adding failed; the failure is shown
                // only on the perform page.
                Assert.True(result.Success, result.ToString());
                Assert.Equal("e-Podpis z pliku", seen[0]);
                Assert.Contains("Nie udało się dodać e-Podpisu.", seen);
                Assert.Contains("Pokaż błąd", seen);
            }
            finally
            {
                timer.Dispose();
                File.Delete(file);
            }
        }

        [Fact]
        public void TheDocumentsLineModuleIsNotLicensedWithoutALicence()
        {
            // The line plugin lists exactly one licensing module; Single throws if there are none
            // or more than one.
            ILicenceableModule module = new DocumentsProApplicationLinePlugin().LicencingModuleList.Single().LicenceableModule;
            IResult result = null;
            // On log-on the line's check (_LicenceConfigurationNeeded) runs and finds no licence to register.
            WithoutLogOnDialog(() => result = ParametersService.CheckModuleLicencing(module, false, false, true));
            // Without a licence, the result's user information carries the message that no licence
            // is registered for the module.
            Assert.Contains("Brak zarejestrowanej licencji 'Dokumenty'", result.UsersInfos);
        }
    }
}
