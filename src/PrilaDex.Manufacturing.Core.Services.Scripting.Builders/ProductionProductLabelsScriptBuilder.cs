/*
 * Template for the product labels dictionary's script: ProductionProductLabelsScript implements
 * IProductLabelsScript, and its default handlers cast the form to UIProductLabels.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionProductLabelsScriptBuilder : ScriptBuilder
    {
        public ProductionProductLabelsScriptBuilder() : base(typeof(IProductLabelsScript), "ProductionProductLabelsScript", "PrilaDex.Manufacturing.UI.UIDictionaries.UIProductLabels") { }
    }
}
