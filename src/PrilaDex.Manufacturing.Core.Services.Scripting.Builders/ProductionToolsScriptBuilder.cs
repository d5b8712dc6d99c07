/*
 * Template for the tools window's script: ProductionToolsScript implements IToolsScript, and its
 * default handlers cast the form to UITools.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionToolsScriptBuilder : ScriptBuilder
    {
        public ProductionToolsScriptBuilder() : base(typeof(IToolsScript), "ProductionToolsScript", "PrilaDex.Manufacturing.UI.UITools") { }
    }
}
