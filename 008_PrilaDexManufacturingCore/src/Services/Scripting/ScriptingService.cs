/*
 * Compiles user script code into assemblies and script instances, and stores new script records in
 * the system database. Both compile paths follow the same steps. They copy class name, namespace
 * and version from an ICSharpScriptBuilder into compiler instructions, add the locations of every
 * assembly from IScriptingReferencesService, let IDocumentPreparationService assemble the final
 * code, and compile through one CachedCompiler shared by all calls on the instance. Compiler
 * failures of type CodeDomCompilerException are turned into an error list returned through the out
 * parameter. The database helpers look up and insert Script rows for module "PZF", keyed by the
 * script type's name.
 */
using DevExpress.Xpo;
using ICSharpCode.NRefactory.Editor;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.References;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Services;
using PrilaDex.Common.Platform.Scripting.Compiler.CodeChecker;
using PrilaDex.Common.Platform.Scripting.Compiler.Compiler;
using PrilaDex.Common.Platform.Scripting.Compiler.CompilerExtensions;
using PrilaDex.Common.Platform.Scripting.Compiler.Instructions;
using PrilaDex.Manufacturing.Core.Business;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace PrilaDex.Manufacturing.Core.Services.Scripting
{
    public class ScriptingService : IScriptingService
    {
        private readonly IDocumentPreparationService _documentPreparationService;
        private readonly IScriptingReferencesService _scriptingReferencesService;
        /// <summary>
        /// Created once per instance, so every compilation made through this service goes through
        /// the same cache.
        /// </summary>
        private CachedCompiler _cachedCompiler;

        /// <summary>
        /// Leaves both services and the compiler null; the compile methods need an instance made
        /// with the two-argument constructor.
        /// </summary>
        public ScriptingService()
        {
        }

        public ScriptingService(IDocumentPreparationService documentPreparationService,
            IScriptingReferencesService scriptingReferencesService)
        {
            _documentPreparationService = documentPreparationService;
            _scriptingReferencesService = scriptingReferencesService;

            var compiler = new CodeDomCompiler();
            _cachedCompiler = new CachedCompiler(compiler);
        }

        /// <summary>
        /// Compiles the text currently in the editor document rather than the builder's stored
        /// EditableBody, prepending the builder's Usings. The instructions are taken by ref and
        /// filled in place, so the caller sees ClassName, Namespace, Version, AssemblyLocations and
        /// Code afterwards. It returns the assembly with errors left null on success, and null with
        /// errors set when compilation fails.
        /// </summary>
        public Assembly CompileDocument(IDocument document, out IList<IListItem> errors,
            ref ICompilerInstructions compilerInstructions, ICSharpScriptBuilder scriptProvider)
        {
            compilerInstructions.ClassName = scriptProvider.GetClassName();
            compilerInstructions.Namespace = scriptProvider.GetNamespace();
            compilerInstructions.Version = scriptProvider.Version;
            errors = null;

            // GetAssemblies is enumerated here, so each call rescans the module folders and loads
            // the assemblies it finds before the locations are collected.
            compilerInstructions.AssemblyLocations = _scriptingReferencesService.GetAssemblies().Select(c => c.Location).ToList();

            var code = _documentPreparationService.PrepareDocumentCode(scriptProvider, document.Text, scriptProvider.Usings);
            compilerInstructions.Code = code;

            try
            {
                var assembly = _cachedCompiler.Compile(compilerInstructions, false);
                return assembly;
            }
            catch (CodeDomCompilerException cde)
            {
                var result = new Result(new ResultParameters
                {
                    CompilerResult = cde.Result,
                    Code = code
                });

                errors = result.Errors;
                return null;
            }
        }

        /// <summary>
        /// Produces a ready script instance of TScript from the builder's stored EditableBody and
        /// Usings, trying the compiled-assembly cache before any code is prepared. It returns the
        /// instance with errors left null on success, including a cache hit. When compilation fails
        /// it returns default(TScript), which is null for class or interface types, and fills
        /// errors.
        /// </summary>
        public TScript CompileScript<TScript>(out IList<IListItem> errors, ICSharpScriptBuilder scriptProvider, bool debugMode) where TScript : IScript
        {
            var watch = new Stopwatch();
            watch.Start();
            ICompilerInstructions compilerInstructions = new CompilerInstructions();
            // The numbered console lines print elapsed milliseconds at checkpoints 1 to 5 to
            // standard output; a cache hit prints only 1 and 2.
            System.Console.WriteLine("1: " + watch.ElapsedMilliseconds);
            compilerInstructions.ClassName = scriptProvider.GetClassName();
            compilerInstructions.Namespace = scriptProvider.GetNamespace();
            compilerInstructions.AssemblyLocations = _scriptingReferencesService.GetAssemblies().Select(c => c.Location).ToList();
            System.Console.WriteLine("2: " + watch.ElapsedMilliseconds);
            compilerInstructions.Version = scriptProvider.Version;
            compilerInstructions.DebugMode = debugMode;
            errors = null;

            // Code is not set yet at this point, so whatever the cache matches on can only come
            // from the class name, namespace, references, version and debug flag set above.
            var assembly = _cachedCompiler.TryGetCachedAssembly(compilerInstructions);
            if (assembly != null)
            {
                var cachedInstance = assembly.CreateObject<TScript>(compilerInstructions);
                return cachedInstance;
            }

            System.Console.WriteLine("3: " + watch.ElapsedMilliseconds);
            var code = _documentPreparationService.PrepareDocumentCode(scriptProvider, scriptProvider.EditableBody, scriptProvider.Usings);
            compilerInstructions.Code = code;
            System.Console.WriteLine("4: " + watch.ElapsedMilliseconds);

            try
            {
                var script = _cachedCompiler.CompileAndCreateScript<TScript>(compilerInstructions, true);
                System.Console.WriteLine("5: " + watch.ElapsedMilliseconds);
                return script;
            }
            catch (CodeDomCompilerException cde)
            {
                var result = new Result(new ResultParameters
                {
                    CompilerResult = cde.Result,
                    Code = code
                });

                errors = result.Errors;
                // default(TScript) is the only failure signal besides errors; callers must check
                // both.
                return default;
            }
        }

        /// <summary>
        /// Returns the first Script row whose Type equals typeof(TScript).ToString() and whose
        /// Module is "PZF", or null when none exists. The query has no ordering, so if several rows
        /// match, the one returned is not fixed by this code.
        /// </summary>
        public Script GetDatabaseScriptObject<TScript>()
        {
            var dbScript = Globals.BISession.DBSystemSession.Query<Script>()
                .Where(c => c.Type == typeof(TScript).ToString() && c.Module == "PZF").FirstOrDefault();

            return dbScript;
        }

        /// <summary>
        /// Inserts a new Script row for module "PZF" built from the builder, commits it and returns
        /// the row's Id. Each call adds a row without looking for an existing one of the same type.
        /// Version is always stored as 1, not the builder's Version. Any exception is shown in a
        /// message box and the method returns 0, so 0 means the insert did not complete.
        /// </summary>
        public int AddScriptToDatabase<TScript>(ICSharpScriptBuilder scriptBuilder, bool debugMode) where TScript : IScript
        {
            const string module = "PZF";
            try
            {
                var dbScripts = new DevExpress.Xpo.XPCollection<Script>(Globals.BISession.DBSystemSession);

                var dbScript = new Script(Globals.BISession.DBSystemSession)
                {
                    CreateDate = DateTime.Now,
                    Guid = Guid.NewGuid(),
                    ModificatedBy = Globals.BISession.UserInfo.CurrentUserData.UserName,
                    Module = module,
                    Name = scriptBuilder.GetClassName(),
                    Version = 1,
                    Type = typeof(TScript).ToString(),
                    DebugMode = debugMode
                };
                // The builder's getters return the defaults when their stored values are empty, so
                // a new row always gets non-empty body and usings text.
                dbScript.EditableBody = dbScript.GetBytesFromString(scriptBuilder.EditableBody);
                dbScript.Usings = dbScript.GetBytesFromString(scriptBuilder.Usings);
                dbScripts.Add(dbScript);
                Globals.BISession.DBSystemSession.CommitChanges();
                return dbScript.Id;
            }
            catch (Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(ex.Message);
            }
            return 0;
        }
    }

}
