using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.CodeEditor.Document;
using PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Scripting;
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
    /// steps its Save and CheckErrors take on the ScriptingService it resolves from the session's
    /// container, as 020's windows open it (e.g. the item groups' "Model" button).
    /// </summary>
    public class ManufacturingWpfJobsTests
    {
        const string Body = "public void FormLoaded(object form) { ((List<string>)form).Add(\"loaded\"); }\npublic void FormClosed(object form) { }";

        public ManufacturingWpfJobsTests()
        {
            var settings = new NameValueCollection { { "SQLServer", "localhost" }, { "Database", "MF_" + Guid.NewGuid().ToString("N") }, { "UserName", "sa" }, { "SAUser", "sa" } };
            Assert.True(ManufacturingStart.Connect(settings).Success);
            ManufacturingStart.OpenSession(new CIdentifier(7), "jan", true, true);
        }

        static ScriptingService EditorsScriptingService() => Globals.BISession.ServiceContainer.Container.Resolve<ScriptingService>();

        [Fact]
        public void EditedScriptCompilesToAWorkingObjectAndIsStoredForTheEditorToReopen()
        {
            var scripting = EditorsScriptingService();
            var builder = new ProductionItemGroupsScriptBuilder();
            Assert.Null(scripting.GetDatabaseScriptObject<IItemGroupsScript>());

            // Save: the builder takes the editor's text, the document is compiled and the script object made.
            builder.EditableBody = Body;
            builder.Usings = builder.GetDefaultUsings();
            ICompilerInstructions instructions = new CompilerInstructions();
            var assembly = scripting.CompileDocument(new TextDocument(Body), out var errors, ref instructions, builder);
            Assert.Null(errors);
            var shown = new List<string>();
            assembly.CreateObject<IItemGroupsScript>(instructions).FormLoaded(shown);
            Assert.Equal(new[] { "loaded" }, shown);

            // No stored row yet: a new one; the editor opened again reads its body back.
            Assert.NotEqual(0, scripting.AddScriptToDatabase<IItemGroupsScript>(builder, false));
            var stored = scripting.GetDatabaseScriptObject<IItemGroupsScript>();
            Assert.Equal(Body, stored.GetStringFromBytes(stored.EditableBody));
            Assert.Equal(1, stored.Version);
            Assert.Null(scripting.GetDatabaseScriptObject<IToolsScript>());
        }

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
