/*
 * Declares report hooks that a user script implements, with one overload for product labels and
 * one for report files and data.
 */
using DevExpress.XtraReports.UI;
using DevExpress.Xpo;
using PrilaDex.Common.Platform.Scripting.Base.Interfaces.Script;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.Core.Scripting
{
    public interface ICommonScript : IScript
    {
		/// <summary>
		/// Every parameter is ref, so the script may replace the report, label, data source or unit
		/// of work that the caller then uses.
		/// </summary>
		void BeforeReportShow(ref XtraReport report, ref ProductionProductLabel productionProductLabel, ref object dataSource, ref UnitOfWork uow);
		void BeforeReportShow(ref XtraReport report, ref string reportFileName, ref string XMLDataPath, ref object dataSource, ref string ReportCaption, ref string ReportID, ref string ID);
    }
}
