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

            var found = service.ScanForExecutables();

            Assert.All(screenKeys, key => Assert.True(found.ContainsKey(key), key));
            Assert.DoesNotContain(found.Values, m => m.ShortName == "ADM");
            // Nothing is installed here: no source may yield a path that does not exist.
            Assert.All(found.Values, m => Assert.True(m.Path == string.Empty || File.Exists(m.Path), m.Path));
            Assert.Equal(new[] { "KIP_KIP", "KIP_RDF" }, service.ScanForExecutables(ModuleProductLineEnum.Kip).Keys.OrderBy(k => k));
        }
    }
}
