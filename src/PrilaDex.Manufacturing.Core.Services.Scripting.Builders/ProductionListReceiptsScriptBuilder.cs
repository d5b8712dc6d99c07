/*
 * Template for the receipts list's script: ProductionListReceiptsScript implements
 * IListReceiptsScript, and its default handlers cast the form to UIListReceipts.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListReceiptsScriptBuilder : ScriptBuilder
    {
        public ProductionListReceiptsScriptBuilder() : base(typeof(IListReceiptsScript), "ProductionListReceiptsScript", "PrilaDex.Manufacturing.UI.UIListReceipts") { }
    }
}
