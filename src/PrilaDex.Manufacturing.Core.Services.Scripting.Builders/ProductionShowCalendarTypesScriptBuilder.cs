/*
 * Template for the calendar types window's script: ProductionShowCalendarTypesScript implements
 * IShowCalendarTypesScript, and its default handlers cast the form to UIShowCalendarTypes.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionShowCalendarTypesScriptBuilder : ScriptBuilder
    {
        public ProductionShowCalendarTypesScriptBuilder() : base(typeof(IShowCalendarTypesScript), "ProductionShowCalendarTypesScript", "PrilaDex.Manufacturing.UI.UIShowCalendarTypes") { }
    }
}
