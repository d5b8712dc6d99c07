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
using PrilaDex.JpkReports.Documents.UI.Controls;
using PrilaDex.Tools;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>005's jobs that run here: the plug-in update prompt, the JPK conversion list, the documents' read-only indicator, the import's rights check.</summary>
    public class DocumentsSystemUIJobsTests
    {
        /// <summary>A documents-system plug-in as the program loads them (from its *.dll): a name and a version.</summary>
        private class Plugin : IDocumentsSystemPlugin
        {
            public Plugin(string name, string version)
            {
                Name = name;
                CurrentVersion = new PluginVersion(new Version(version));
            }

            public Guid Identifier { get; } = Guid.NewGuid();
            public string Name { get; }
            public PluginVersion CurrentVersion { get; }
            public IApplicationExtension Extension => null;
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
            var shown = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<DocumentsSystemPluginListForUpdateForm>().FirstOrDefault();
                if (form == null || !form.Visible)
                    return;
                timer.Stop();
                var list = (ListView)form.Controls.Find("elvToInstall", true).Single();
                var execute = (Button)form.Controls.Find("btnExecute", true).Single();
                Assert.False(execute.Enabled);
                foreach (ListViewItem item in list.Items)
                {
                    shown.Add(item.SubItems[1].Text);
                    item.Checked = check.Contains(item.SubItems[1].Text);
                }
                Assert.Equal(check.Length > 0, execute.Enabled);
                (check.Length > 0 ? execute : (Button)form.Controls.Find("btnCancel", true).Single()).PerformClick();
            };
            timer.Start();
            try
            {
                return ApplicationUIManager.PerformObsoleteDocumentsSystemPluginAsk(offered);
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void ThePluginPromptReturnsThePluginsTheUserChecks()
        {
            var kept = new InstalledPlugin(new Plugin("Faktury", "2.1"));
            var other = new InstalledPlugin(new Plugin("Umowy", "1.0"));

            Assert.Equal(new[] { kept }, Ask(new[] { kept, other }, "Faktury"));
            Assert.Empty(Ask(new[] { kept, other }));
            // Nothing offered: no window, nothing returned.
            Assert.Empty(ApplicationUIManager.PerformObsoleteDocumentsSystemPluginAsk(new List<InstalledPlugin>()));
        }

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
                WriteJpk(Path.Combine(root, "FirmaA", "VAT", "styczen.xml"), "5260250995", "JPK_VAT");
                WriteJpk(Path.Combine(root, "FirmaB", "KR", "rok.xml"), "1234563218", "JPK_KR");
                // The gate folder's files and an XML that is no JPK report are not listed.
                WriteJpk(Path.Combine(root, "FirmaA", "VAT", "gate", "styczen.xml"), "5260250995", "JPK_VAT");
                File.WriteAllText(Path.Combine(root, "FirmaA", "VAT", "inny.xml"), "<Faktura/>");

                using (var list = new JpkWizConversionList())
                {
                    list.SetConversionData(root);
                    Assert.Equal(2, list.JpkCount());
                    Assert.Equal(new[] { "rok", "styczen" }, list.Jpks.Select(j => j.FileName).OrderBy(n => n));
                    Assert.Equal(new[] { "1234563218", "5260250995" }, list.Jpks.Select(j => j.TaxPayerNip).OrderBy(n => n));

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

                var filter = new JpkFilter { Repository = "firmaa" };
                var loader = new JpkLoader(filter);
                loader.LoadJpks(root);
                Assert.Equal(new[] { "a", "b" }, loader.Jpks.Select(j => j.FileName).OrderBy(n => n));

                filter.Repository = null;
                filter.Module = "VAT";
                loader.LoadJpks();
                Assert.Equal(new[] { "a", "c" }, loader.Jpks.Select(j => j.FileName).OrderBy(n => n));

                // A fixed repository keeps its value; no report matches a module that no folder has, and the last list stays.
                filter.Repository = "FirmaB";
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
            other.Features.Add(new DocumentFeature(new CIdentifier(Guid.NewGuid()), true));
            var cleared = new Document();
            cleared.Features.Add(new DocumentFeature(new CIdentifier(anonymized), false));
            var anonymizedDoc = new Document();
            anonymizedDoc.Features.Add(new DocumentFeature(new CIdentifier(anonymized), true));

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
            string file = Path.GetTempFileName();
            try
            {
                // No user is logged on (no company database here): the right is not granted and no file is read.
                IResult result = DocumentsWizardService.ImportDocuments(new[] { file });
                Assert.True(result.Error);
                Assert.Empty(Application.OpenForms.OfType<FileProgresForm>());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
