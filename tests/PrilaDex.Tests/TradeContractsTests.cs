using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.Handel.Dal.Repositories;
using PrilaDex.Handel.Interfaces.Consts;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Users.Interfaces.Services;
using Prism.Unity;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 018's trade contracts as the shell joins them. The catalogue of the trade work parameters: the definitions that 017's
    /// WorkParametersRepository fills with the company's values (and with their defaults where it holds none).
    /// </summary>
    public class TradeContractsTests
    {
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
            // 017's repository of the company's values stands on them (with the change notifications).
            Assert.IsType<WorkParametersRepository>(shell.Container.GetContainer().Resolve<IWorkParametersRepository>());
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

        class Input : IXslTransformDataProvider
        {
            public Input(string xml) { InputData = XDocument.Parse(xml); }
            public string Type => "SaleDocument";
            public XDocument InputData { get; }
            public IXslTransformExtension Extension => null;
            public Dictionary<string, object> Parameters { get; } = new Dictionary<string, object>();
            public void SetDeliveryCountry() { }
        }

        const string Transform = "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>"
            + "<xsl:template match='/doc'><out><xsl:value-of select='@no'/></out></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// 018's XSLT transform (documents' generation and character change) as the shell serves it: a
        /// named transform is compiled once and kept until the user logs off; a broken one is refused.
        /// </summary>
        [Fact]
        public void ShellStart_TransformsDocumentDataByANamedTransformKeptUntilLogOff()
        {
            var shell = new HeadlessShell();
            shell.Run();
            var container = shell.Container.GetContainer();
            var login = (LoginService)container.Resolve<ILoginService>();
            login.LogOn(new PrilaDex.Users.Interfaces.DTO.User());
            var service = container.Resolve<IXslTransformService>();
            var asked = 0;

            Assert.Equal("FV 1/2026", service.Execute("invoice", () => { asked++; return Transform; }, new Input("<doc no='FV 1/2026'/>")).Root.Value);
            Assert.Equal("PA 7", service.Execute("invoice", () => { asked++; return "<broken/>"; }, new Input("<doc no='PA 7'/>")).Root.Value);
            Assert.Equal(1, asked);

            login.LogOff();
            Assert.ThrowsAny<System.Exception>(() => service.Execute("invoice", () => { asked++; return "<xsl:stylesheet"; }, new Input("<doc no='1'/>")));
            Assert.Equal(2, asked);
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
