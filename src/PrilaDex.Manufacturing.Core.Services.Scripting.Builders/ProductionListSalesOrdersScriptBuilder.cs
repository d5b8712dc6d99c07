/*
 * Template for the sales orders list's script: ProductionListSalesOrdersScript implements
 * IListSalesOrdersScript, and its default handlers cast the form to UIListSalesOrders.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionListSalesOrdersScriptBuilder : ScriptBuilder
    {
        public ProductionListSalesOrdersScriptBuilder() : base(typeof(IListSalesOrdersScript), "ProductionListSalesOrdersScript", "PrilaDex.Manufacturing.UI.UIListSalesOrders") { }
    }
}
