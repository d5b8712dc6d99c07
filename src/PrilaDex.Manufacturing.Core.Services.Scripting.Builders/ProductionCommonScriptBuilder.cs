using PrilaDex.Manufacturing.Core.Scripting;

namespace PrilaDex.Manufacturing.Core.Services.Scripting.Builders
{
    /// <summary>
    /// The printouts' common script (ICommonScript): called before a report is shown, with the report,
    /// its label or file and its data, which the script may replace.
    /// </summary>
    public class ProductionCommonScriptBuilder : ScriptBuilder
    {
        public ProductionCommonScriptBuilder() : base(typeof(ICommonScript), "ProductionCommonScript", null) { }

        public override string GetDefaultUsings()
        {
            return base.GetDefaultUsings() + "\nusing DevExpress.XtraReports.UI;";
        }

        public override string GetDefaultEditableBody()
        {
            return @" 
public void BeforeReportShow(ref XtraReport report, ref ProductionProductLabel productionProductLabel, ref object dataSource, ref UnitOfWork uow)
{

}

public void BeforeReportShow(ref XtraReport report, ref string reportFileName, ref string XMLDataPath, ref object dataSource, ref string ReportCaption, ref string ReportID, ref string ID)
{

}
";
        }
    }
}
