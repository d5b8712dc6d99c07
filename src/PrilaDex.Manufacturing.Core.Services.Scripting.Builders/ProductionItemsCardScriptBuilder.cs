/*
 * Template for the item card's script: ProductionItemsCardScript implements IItemsCardScript, and
 * its default handlers cast the form to frmItemCard.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionItemsCardScriptBuilder : ScriptBuilder
    {
        public ProductionItemsCardScriptBuilder() : base(typeof(IItemsCardScript), "ProductionItemsCardScript", "PrilaDex.Manufacturing.UI.frmItemCard") { }
    }
}
