/*
 * Template for the operations window's script: ProductionOperationsScript implements
 * IOperationsScript, and its default handlers cast the form to UIOperations.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionOperationsScriptBuilder : ScriptBuilder
    {
        public ProductionOperationsScriptBuilder() : base(typeof(IOperationsScript), "ProductionOperationsScript", "PrilaDex.Manufacturing.UI.UIOperations") { }
    }
}
