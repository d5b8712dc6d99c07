/*
 * Template for the item list's script: ProductionListItemScript implements IListItemScript, and
 * its default handlers cast the form to UIListItem.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListItemScriptBuilder : ScriptBuilder
    {
        public ProductionListItemScriptBuilder() : base(typeof(IListItemScript), "ProductionListItemScript", "PrilaDex.Manufacturing.UI.UIListItem") { }
    }
}
