using System;
using System.IO;
using System.Linq;
using Accountancies.ApplicationServices.ApplicationModulesInfo;
using Accountancies.BusinessServices.Enums;
using Microsoft.Practices.Prism.Logging;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>Part 002's module search: its workers and scanners under the keys the configuration screen reads.</summary>
    public class AccountanciesModulesTests
    {
        [Fact]
        public void TheSearchGivesEveryModuleOfTheConfigurationScreenUnderItsKey()
        {
            var service = new ApplicationModuleService(new TextLogger(TextWriter.Null));
            // The keys ApplicationModuleConfigurationViewModel reads (its WPF type does not load under Mono).
            var screenKeys = new[]
            {
                "Symfonia_FKP", "Symfonia_MKP", "Symfonia_KDP", "Symfonia_STP", "Symfonia_HMP",
                "SymfoniaErp_FKF", "SymfoniaErp_KIP", "SymfoniaErp_STF", "SymfoniaErp_RDF", "SymfoniaErp_HMF",
                "Sage50c_FKF", "Sage50c_STF", "Sage50c_RDF", "Sage50c_HMF", "KIP_KIP", "KIP_RDF"
            };

            // The user's desktop holds a shortcut to the ERP line's FK program, in a folder below it, and
            // one to a program that is not there.
            var directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "prila-desktop-" + Guid.NewGuid().ToString("N"))).FullName;
            var desktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");
            try
            {
                var fk = Path.Combine(Directory.CreateDirectory(Path.Combine(directory, "fk")).FullName, "amfksql.exe");
                File.WriteAllText(fk, "");
                AccountanciesShellJobsTests.WriteLink(Path.Combine(directory, "fk"), "FK.lnk", 0x3, fk);
                AccountanciesShellJobsTests.WriteLink(directory, "KP.lnk", 0x3, Path.Combine(directory, "sagekip.exe"));
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", directory);

                var found = service.ScanForExecutables();

                Assert.All(screenKeys, key => Assert.True(found.ContainsKey(key), key));
                Assert.DoesNotContain(found.Values, m => m.ShortName == "ADM");
                Assert.Equal(fk, found["SymfoniaErp_FKF"].Path);
                Assert.Equal("", found["SymfoniaErp_KIP"].Path);
                Assert.All(found.Values, m => Assert.True(m.Path == string.Empty || m.Path == fk, m.Path));
                Assert.Equal(new[] { "KIP_KIP", "KIP_RDF" }, service.ScanForExecutables(ModuleProductLineEnum.Kip).Keys.OrderBy(k => k));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
                Directory.Delete(directory, true);
            }
        }
    }
}
