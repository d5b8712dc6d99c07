/*
 * Template for the machine centers window's script: ProductionMachineCentersScript implements
 * IMachineCentersScript, and its default handlers cast the form to UIMachineCenters.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionMachineCentersScriptBuilder : ScriptBuilder
    {
        public ProductionMachineCentersScriptBuilder() : base(typeof(IMachineCentersScript), "ProductionMachineCentersScript", "PrilaDex.Manufacturing.UI.UIMachineCenters") { }
    }
}
