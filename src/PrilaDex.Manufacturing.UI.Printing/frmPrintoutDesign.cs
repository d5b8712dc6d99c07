using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using PrilaDex.Manufacturing.Core.Business;

namespace PrilaDex.Manufacturing.UI.Printing
{
    /// <summary>
    /// Editor of a printout template (the printouts dictionary's "Projektuj"): the report opened in
    /// ReportDesigner, shown in preview; its layout may be read from or written to a layout file, and
    /// "Zapisz" stores the layout in the template (ProductionProductLabel.File) and saves it.
    /// </summary>
    public class frmPrintoutDesign : XtraForm
    {
        public frmPrintoutDesign()
        {
            Text = "Projekt wydruku";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 200);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(12) };
            foreach (var (caption, action) in new (string, Action)[]
            {
                ("Podgląd", () => Report?.ShowPreview()),
                ("Wczytaj układ z pliku...", LoadFromFile),
                ("Zapisz układ do pliku...", SaveToFile),
                ("Zapisz", Save),
            })
            {
                var button = new SimpleButton { Text = caption, Width = 380, Height = 28 };
                button.Click += (s, e) => action();
                panel.Controls.Add(button);
            }
            Controls.Add(panel);
        }

        /// <summary>The designer the report is opened in.</summary>
        public XRDesignMdiController ReportDesigner { get; } = new XRDesignMdiController();

        /// <summary>The report whose layout is edited, the template it belongs to and the unit of work that saves it.</summary>
        public XtraReport oReport { get; set; }
        public ProductionProductLabel ProductionProductLabel { get; set; }
        public UnitOfWork UnitOfWork { get; set; }

        private XtraReport Report => ReportDesigner.ActiveDesignPanel?.Report ?? oReport;

        private void LoadFromFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Układ wydruku (*.repx)|*.repx|Wszystkie pliki (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                Report.LoadLayout(dialog.FileName);
                if (ReportDesigner.ActiveDesignPanel != null)
                    ReportDesigner.ActiveDesignPanel.FileName = dialog.FileName;
            }
        }

        private void SaveToFile()
        {
            using (var dialog = new SaveFileDialog { Filter = "Układ wydruku (*.repx)|*.repx", FileName = ReportDesigner.ActiveDesignPanel?.FileName })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Report.SaveLayout(dialog.FileName);
            }
        }

        private void Save()
        {
            if (ProductionProductLabel == null || Report == null) return;
            using (var stream = new MemoryStream())
            {
                Report.SaveLayout(stream);
                ProductionProductLabel.File = stream.ToArray();
            }
            try
            {
                UnitOfWork?.CommitChanges();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
