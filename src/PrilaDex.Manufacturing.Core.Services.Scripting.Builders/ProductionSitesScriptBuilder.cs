/*
 * Template for the sites window's script: ProductionSitesScript implements ISitesScript, and its
 * default handlers cast the form to UISites.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionSitesScriptBuilder : ScriptBuilder
    {
        public ProductionSitesScriptBuilder() : base(typeof(ISitesScript), "ProductionSitesScript", "PrilaDex.Manufacturing.UI.UISites") { }
    }
}
