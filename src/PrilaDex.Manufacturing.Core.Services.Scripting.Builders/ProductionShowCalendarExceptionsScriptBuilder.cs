/*
 * Template for the calendar exceptions window's script: ProductionShowCalendarExceptionsScript
 * implements IShowCalendarExceptionsScript, and its default handlers cast the form to
 * UIShowCalendarExceptions.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionShowCalendarExceptionsScriptBuilder : ScriptBuilder
    {
        public ProductionShowCalendarExceptionsScriptBuilder() : base(typeof(IShowCalendarExceptionsScript), "ProductionShowCalendarExceptionsScript", "PrilaDex.Manufacturing.UI.UIShowCalendarExceptions") { }
    }
}
