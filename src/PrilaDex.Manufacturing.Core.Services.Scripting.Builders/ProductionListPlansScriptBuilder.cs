/*
 * Template for the plans list's script: ProductionListPlansScript implements IListPlansScript, and
 * its default handlers cast the form to UIListPlans.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListPlansScriptBuilder : ScriptBuilder
    {
        public ProductionListPlansScriptBuilder() : base(typeof(IListPlansScript), "ProductionListPlansScript", "PrilaDex.Manufacturing.UI.UIListPlans") { }
    }
}
