/*
 * Template for the work cards window's script: ProductionWorksheetsScript implements
 * IWorksheetsScript, and its default handlers cast the form to frmWorksheets.
 */
using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    public class ProductionWorksheetsScriptBuilder : ScriptBuilder
    {
        public ProductionWorksheetsScriptBuilder() : base(typeof(IWorksheetsScript), "ProductionWorksheetsScript", "PrilaDex.Manufacturing.UI.frmWorksheets") { }
    }
}
