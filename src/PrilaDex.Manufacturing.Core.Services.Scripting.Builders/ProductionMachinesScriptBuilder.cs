/*
 * Template for the machines window's script: ProductionMachinesScript implements IMachinesScript,
 * and its default handlers cast the form to UIMachines.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionMachinesScriptBuilder : ScriptBuilder
    {
        public ProductionMachinesScriptBuilder() : base(typeof(IMachinesScript), "ProductionMachinesScript", "PrilaDex.Manufacturing.UI.UIMachines") { }
    }
}
