/*
 * Template for the calendars window's script: ProductionShowCalendarsScript implements
 * IShowCalendarsScript, and its default handlers cast the form to UIShopCalendars.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionShowCalendarsScriptBuilder : ScriptBuilder
    {
        public ProductionShowCalendarsScriptBuilder() : base(typeof(IShowCalendarsScript), "ProductionShowCalendarsScript", "PrilaDex.Manufacturing.UI.UIShopCalendars") { }
    }
}
