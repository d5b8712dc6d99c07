/*
 * Declares script compilation, either of a document into an Assembly or of a builder into a typed
 * script, with errors reported through an out list. It also declares fetching a script's database
 * object and storing a builder's script in the database.
 */
using ICSharpCode.NRefactory.Editor;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.CodeChecker;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Compiler;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Scripting;
using System.Collections.Generic;
using System.Reflection;

namespace PrilaDex.Manufacturing.Core.Services.Scripting
{
    public interface IScriptingService
    {
        /// <summary>
        /// compilerInstructions is passed by ref, so the call may replace it; errors must be
        /// assigned, as with any out parameter.
        /// </summary>
        Assembly CompileDocument(IDocument document, out IList<IListItem> errors, ref ICompilerInstructions compilerInstructions, ICSharpScriptBuilder scriptProvider);

        /// <summary>
        /// The IScript constraint lets the result be used through the script interfaces.
        /// </summary>
        TScript CompileScript<TScript>(out IList<IListItem> errors, ICSharpScriptBuilder scriptProvider, bool debugMode)
            where TScript : IScript;

        Script GetDatabaseScriptObject<TScript>();

		int AddScriptToDatabase<TScript>(ICSharpScriptBuilder scriptBuilder, bool debugMode)
			where TScript : IScript;
    }
}
