/*
 * Loads a script of type TScript stored in the database through IScriptingService, copies its
 * editable body, usings and version into the given builder, and compiles it. It returns
 * default(TScript) when no stored script exists, when compilation reports errors, or when any
 * exception is thrown, so callers must check the result. When the stored script's DebugMode is
 * set, a debugger is launched before compiling and the flag is passed on to compilation.
 */
using DevExpress.XtraEditors;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Services.Scripting;
using System;
using System.Linq;

namespace PrilaDex.Manufacturing.Core.Services
{
    public class ScriptProvider<TScript>
            where TScript : IScript
    {
        private readonly IScriptingService _scriptingService;

        public ScriptProvider(IScriptingService scriptingService) =>
            _scriptingService = scriptingService;

        public TScript GetScript(ICSharpScriptBuilder scriptBuilder, bool showError = true)
        {
            try
            {
                showError = false;
                var scriptObj = _scriptingService.GetDatabaseScriptObject<TScript>();

                if (scriptObj == null)
                {
                    return default(TScript);
                }

                if (scriptObj.DebugMode == true)
                {
                    // Launch runs only when no debugger is attached yet.
                    if (!System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Launch();
                    }
                }

                // V1.06- 2019-05-08 - aktualziacja zmiennych w silnku na podstawie obiektu skryptu
                var editableBody = scriptObj.GetStringFromBytes(scriptObj.EditableBody);
                var usings = scriptObj.GetStringFromBytes(scriptObj.Usings);

                // The builder's body, usings and version are overwritten with the stored script's
                // values before compiling, so the compiled class follows what the database holds.
                scriptBuilder.EditableBody = editableBody;
                scriptBuilder.Usings = usings;
                scriptBuilder.Version = scriptObj.Version;

                // V1.06- 2019-05-08 - aktualizacja wykonania skryptu używając aktualnej wersji klasy.
                var script = _scriptingService.CompileScript<TScript>(out var listItems, scriptBuilder,
                    scriptObj.DebugMode);

                // A non-null listItems carries compile errors, and the method then gives back
                // default(TScript). The message text uses only the first error's line and
                // description.
                if (listItems != null)
                {
                    if (showError)
                        XtraMessageBox.Show(
                            $"Wystąpił błąd przy kompilacji skryptu zlecenia.{Environment.NewLine}Linia: {listItems.FirstOrDefault()?.Line}{Environment.NewLine}Opis błędu: {listItems.FirstOrDefault()?.ErrorText}");
                    return default(TScript);
                }

                return script;
            }
            catch (Exception ex)
            {
                if (showError)
                    XtraMessageBox.Show("Wystąpił błąd przy kompilacji skryptu zlecenia.\n" + ex.Message);
                return default(TScript);
            }
        }
    }
}
