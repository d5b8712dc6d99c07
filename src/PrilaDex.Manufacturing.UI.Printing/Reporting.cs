using System.Data;
using System.IO;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core;
using PrilaDex.Manufacturing.Core.Enums;
using PrilaDex.Manufacturing.Core.Printing;

namespace PrilaDex.Manufacturing.UI.Printing
{
    /// <summary>
    /// Runs a report of the reports list: the core fills the report's tables from its queries with the
    /// criteria given (PrintingSystemBase), then the report laid out from its file in the reports folder
    /// (ReportName) is shown over those tables in a preview window (Preview), which the module opens as a
    /// document. No preview is made when the data could not be loaded.
    /// </summary>
    public class Reporting : PrintingSystemBase
    {
        readonly UnitOfWork session;

        public Reporting(PrintType printType, UnitOfWork session) : base(printType, session)
        {
            this.session = session;
        }

        /// <summary>The preview window of the last report generated; null when none was made.</summary>
        public UIPrintoutPreview Preview { get; private set; }

        public override void GeneratePreview(string _reportName, string reportCaption, object reportParameters, out DataSet reportdata)
        {
            Preview = null;
            base.GeneratePreview(_reportName, reportCaption, reportParameters, out reportdata);
            if (reportdata == null) return;

            var report = new XtraReport { DisplayName = reportCaption };
            var layout = string.IsNullOrEmpty(ReportName) ? null : Path.Combine(Globals.BISession.ReportsPath ?? "", ReportName);
            if (layout != null && !File.Exists(layout) && File.Exists(layout + ".repx")) layout += ".repx";
            if (layout != null && File.Exists(layout)) report.LoadLayout(layout);

            // The report's rows: the table its layout names, else the first query's table (the criteria
            // table comes first in the data set).
            DataTable table = !string.IsNullOrEmpty(report.DataMember) && reportdata.Tables.Contains(report.DataMember)
                ? reportdata.Tables[report.DataMember]
                : reportdata.Tables.Count > 1 ? reportdata.Tables[1] : reportdata.Tables.Count > 0 ? reportdata.Tables[0] : null;
            report.DataMember = null;
            Preview = new UIPrintoutPreview(report, null, table != null ? (object)table.DefaultView : reportdata, session) { Text = reportCaption };
        }
    }
}
