using System;
using System.Collections.Specialized;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;
using PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Services.Scripting;
using PrilaDex.Manufacturing.Core.Services.Scripting.Builders;
using PrilaDex.Manufacturing.Start;
using Prism.Ioc;
using Symfonia.Common.Defs;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// 021's script editor below its WPF view model (ScriptingViewModel cannot load under Mono): the
    /// check its CheckErrors makes on the ScriptingService it resolves from the session's container,
    /// as 020's windows open it with the scripting licence (e.g. the item groups' "Skrypt" button).
    /// Its Save stores the script as ManufacturingCoreJobsTests' form script is stored.
    /// </summary>
    public class ManufacturingWpfJobsTests
    {
        public ManufacturingWpfJobsTests()
        {
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);
            PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString += ";Connect Timeout=1";
            ManufacturingStart.OpenSession(new CIdentifier(7), "jan", true, true);
        }

        static ScriptingService EditorsScriptingService() => Globals.BISession.ServiceContainer.Container.Resolve<ScriptingService>();

        [Fact]
        public void CompileErrorPointsAtThePreviewLineHoldingTheMistake()
        {
            // CheckErrors: the errors' lines are redrawn in the preview, the code RefreshReadonlyDocument prepares.
            var scripting = EditorsScriptingService();
            var builder = new ProductionItemGroupsScriptBuilder();
            builder.Usings = builder.GetDefaultUsings();
            string broken = "public void FormLoaded(object form) { }\npublic void FormClosed(object form) { int x = ; }";
            ICompilerInstructions instructions = new CompilerInstructions();

            Assert.Null(scripting.CompileDocument(new TextDocument(broken), out var errors, ref instructions, builder));
            var error = Assert.Single(errors);
            string preview = Globals.BISession.ServiceContainer.Container.Resolve<IDocumentPreparationService>().PrepareDocumentCode(builder, broken, builder.Usings);
            Assert.Contains("int x = ;", preview.Split('\n')[error.Line - 1]);
            Assert.EndsWith("int x = ; }", error.ErrorText);
        }
    }
}
