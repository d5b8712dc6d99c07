/*
 * Template for the order types window's script: ProductionOrderTypesScript implements
 * IOrderTypesScript, and its default handlers cast the form to UIOrderTypes.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionOrderTypesScriptBuilder : ScriptBuilder
    {
        public ProductionOrderTypesScriptBuilder() : base(typeof(IOrderTypesScript), "ProductionOrderTypesScript", "PrilaDex.Manufacturing.UI.UIOrderTypes") { }
    }
}
