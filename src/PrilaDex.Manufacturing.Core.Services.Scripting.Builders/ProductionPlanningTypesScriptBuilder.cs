/*
 * Template for the planning types window's script: ProductionPlanningTypesScript implements
 * IPlanningTypesScript, and its default handlers cast the form to UIPlanningTypes.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionPlanningTypesScriptBuilder : ScriptBuilder
    {
        public ProductionPlanningTypesScriptBuilder() : base(typeof(IPlanningTypesScript), "ProductionPlanningTypesScript", "PrilaDex.Manufacturing.UI.UIPlanningTypes") { }
    }
}
