/*
 * Template for the UIMM form's script: ProductionMMScript implements IUIMMScript, and its default
 * handlers cast the form to UIMM.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionMMScriptBuilder : ScriptBuilder
    {
        public ProductionMMScriptBuilder() : base(typeof(IUIMMScript), "ProductionMMScript", "PrilaDex.Manufacturing.UI.UIMM") { }
    }
}
