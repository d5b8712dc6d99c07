using System.Linq;
using System.Windows;
using PrilaDex.Handel.Dal.Repositories;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Shell;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 018's catalogue of the trade work parameters as the shell registers it: the definitions that 017's
    /// WorkParametersRepository fills with the company's values (and with their defaults where it holds none).
    /// </summary>
    public class WorkParameterDefinitionsTests
    {
        class HeadlessShell : ShellBootstrapper
        {
            public HeadlessShell() : base(new string[0]) { }

            protected override DependencyObject CreateShell() => null;

            protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog) { }

            protected override void OnInitialized() { }
        }

        [Fact]
        public void ShellStart_GivesTheDefinitionsOfTheParametersTheProgramReads()
        {
            var shell = new HeadlessShell();
            shell.Run();
            var definitions = shell.Container.GetContainer().Resolve<IWorkParameterDefinitionsRepository>();

            Assert.IsType<WorkParameterDefinitionsRepository>(definitions);
            var parameters = definitions.GetDefinitionsGraph().PrametersGroups.SelectMany(g => g.Parameters).ToList();
            Assert.Contains(parameters, p => p.Id == WorkParametersIds.ContractorDataVerificationSource);
            Assert.Equal("1", parameters.Single(p => p.Id == WorkParametersIds.SaleDocumentVisibilityType).DefaultValue);
        }

        /// <summary>018's contractor contract goes to 001's current ContractorServiceWithUI (its ContractorService is pinned out).</summary>
        [Fact]
        public void ShellStart_ServesTheContractorChangesOfDocumentsByTheCurrentService()
        {
            var shell = new HeadlessShell();
            shell.Run();
            Assert.Contains(shell.Container.GetContainer().Registrations, r => r.RegisteredType == typeof(PrilaDex.Handel.Interfaces.Services.Documents.IContractorService)
                && r.MappedToType == typeof(PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons.ContractorServiceWithUI));
        }

        [Fact]
        public void DefinitionsGraph_DefinesEachParameterOnceWithTheReadersDefaults()
        {
            var repository = new WorkParameterDefinitionsRepository();
            var parameters = repository.GetDefinitionsGraph().PrametersGroups.SelectMany(g => g.Parameters).ToList();

            // Ids named twice in WorkParametersIds (2363, 2463 ...) are defined once; 003's 1286 is in.
            Assert.Equal(parameters.Count, parameters.Select(p => p.Id).Distinct().Count());
            Assert.Contains(parameters, p => p.Id == WorkParametersIds.ContractorDefaultAddressInfo);
            Assert.Contains(parameters, p => p.Id == 1286);

            Assert.Equal("Zaliczka", parameters.Single(p => p.Id == WorkParametersIds.AdvanceInvoiceDefaultDescription).DefaultValue);
            // 2463 is read with two defaults (4 and 1), 1246 with none: they take none.
            Assert.Null(parameters.Single(p => p.Id == WorkParametersIds.InvoiceCreationMethod).DefaultValue);
            Assert.Null(parameters.Single(p => p.Id == WorkParametersIds.ContractorDataVerificationSource).DefaultValue);

            // Each call gives a graph of its own (WorkParametersRepository fills its definitions in place).
            Assert.NotSame(parameters[0], repository.GetDefinitionsGraph().PrametersGroups[0].Parameters[0]);
        }
    }
}
