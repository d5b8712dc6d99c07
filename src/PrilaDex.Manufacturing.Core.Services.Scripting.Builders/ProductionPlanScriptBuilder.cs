/*
 * Template for the planning form's script: ProductionPlanScript implements IPlanScript, and its
 * default handlers cast the form to frmPlanning.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionPlanScriptBuilder : ScriptBuilder
    {
        public ProductionPlanScriptBuilder() : base(typeof(IPlanScript), "ProductionPlanScript", "PrilaDex.Manufacturing.UI.frmPlanning") { }
    }
}
