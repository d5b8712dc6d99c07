/*
 * Collects serial numbers typed into a memo field and opens the traceability report window for
 * them. ShowReport splits the text on line breaks, commas and semicolons, trims each entry, drops
 * blanks and duplicates, and opens a report window named after the numbers.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PrilaDex.Manufacturing.UI.Application;
using PrilaDex.Manufacturing.UI.UI;
using PrilaDex.Manufacturing.UI.UITemplates;

namespace PrilaDex.Manufacturing.UI
{
    /// <summary>
    /// Entry of the traceability report (REPORTS_MANUFACTURE_TRACEABILITY): the serial numbers (delivery
    /// codes) to follow, one a line or separated by commas; "Pokaż" opens frmTraceabilityReport for
    /// them, which finds the orders that took in those deliveries and their documents.
    /// </summary>
    public class frmTraceabilitySearch : UIBaseDoc
    {
        private readonly MemoEdit serialNumbers = new MemoEdit { Dock = DockStyle.Fill };

        public frmTraceabilitySearch(string reportGroup)
        {
            // The window takes its ID from the report group passed in by the caller.
            ID = reportGroup;
            Name = "frmTraceabilitySearch";
            Text = "Historia dostawy";
            ClientSize = new Size(420, 320);
            var show = new SimpleButton { Text = "Pokaż", Dock = DockStyle.Bottom, Height = 28 };
            show.Click += (s, e) => ShowReport();
            UserPanel.Controls.Add(serialNumbers);
            UserPanel.Controls.Add(show);
            UserPanel.Controls.Add(new LabelControl { Text = "Numery seryjne (każdy w osobnym wierszu):", Dock = DockStyle.Top, AutoSize = false, Height = 20 });
        }

        public void ShowReport()
        {
            // For example, "A1, A2\r\nA1" gives the list A1, A2.
            var numbers = (serialNumbers.Text ?? string.Empty)
                .Split(new[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(n => n.Trim()).Where(n => n.Length > 0).Distinct().ToList();
            if (numbers.Count == 0)
            {
                XtraMessageBox.Show("Podaj co najmniej jeden numer seryjny.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // For those numbers the report's key is "TRACEABILITY_A1,A2".
            var report = new frmTraceabilityReport("TRACEABILITY_" + string.Join(",", numbers), numbers);
            var main = CommonFunctions.UISession?.UIMain;
            // The report becomes a child of the main window only if that window is an MDI
            // container; otherwise it opens on its own.
            if (main != null && main.IsMdiContainer)
                report.MdiParent = main;
            report.Show();
        }
    }
}
