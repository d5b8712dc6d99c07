/*
 * Template for the daily allocations list's script: ProductionListDailyAllocationsScript
 * implements IListDailyAllocationsScript, and its default handlers cast the form to
 * UIListDailyAllocations.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListDailyAllocationsScriptBuilder : ScriptBuilder
    {
        public ProductionListDailyAllocationsScriptBuilder() : base(typeof(IListDailyAllocationsScript), "ProductionListDailyAllocationsScript", "PrilaDex.Manufacturing.UI.UIListDailyAllocations") { }
    }
}
