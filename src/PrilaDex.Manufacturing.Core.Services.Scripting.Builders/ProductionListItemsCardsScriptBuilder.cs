/*
 * Template for the item cards list's script: ProductionListItemsCardsScript implements
 * IListItemsCardsScript, and its default handlers cast the form to UIListItemCards.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListItemsCardsScriptBuilder : ScriptBuilder
    {
        public ProductionListItemsCardsScriptBuilder() : base(typeof(IListItemsCardsScript), "ProductionListItemsCardsScript", "PrilaDex.Manufacturing.UI.UIListItemCards") { }
    }
}
