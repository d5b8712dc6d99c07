using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI.Printing
{
    /// <summary>
    /// Preview window of a printout (order, plan, technology card, labels): the report, laid out from the
    /// printout template the caller chose, filled with the data (one object or a list) and shown as pages,
    /// with a button that prints it. The module opens it as a document (SwitchFormInstance) under its ID.
    /// </summary>
    public class UIPrintoutPreview : UIBaseTemplate
    {
        readonly TextBox pages = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9) };

        public UIPrintoutPreview(XtraReport report, ProductionProductLabel label, object data, Session session)
        {
            Report = report;
            Label = label;
            MainObject = data;
            if (session is UnitOfWork unitOfWork)
                mUnitOfWork = unitOfWork;
            Text = label?.Name ?? report.DisplayName ?? report.GetType().Name;
            report.DataSource = data is IEnumerable ? data : new[] { data };
            report.CreateDocument();
            pages.Text = string.Join(System.Environment.NewLine, System.Linq.Enumerable.SelectMany(report.Pages, p => p.Lines));
            var print = new Button { Text = "Drukuj", Dock = DockStyle.Top };
            print.Click += (s, e) => Report.Print();
            Controls.Add(pages);
            Controls.Add(print);
        }

        /// <summary>The printout shown.</summary>
        public XtraReport Report { get; }

        /// <summary>The printout template (stored layout) the report was laid out from.</summary>
        public ProductionProductLabel Label { get; }
    }
}
