/*
 * Template for the delivery selection form's script: ProductionSelectDeliveryScript implements
 * ISelectDeliveryScript, and its default handlers cast the form to frmSelectDeliveryRibbon.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionSelectDeliveryScriptBuilder : ScriptBuilder
    {
        public ProductionSelectDeliveryScriptBuilder() : base(typeof(ISelectDeliveryScript), "ProductionSelectDeliveryScript", "PrilaDex.Manufacturing.UI.frmSelectDeliveryRibbon") { }
    }
}
