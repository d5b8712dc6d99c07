// Stand-in for DevExpress.Xpf.Printing: links that turn a grid view into a printed document (its
// header, rows and footer as text lines on the WinForms stand-in's printing system) and export it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing
{
    /// <summary>Shows a built report in a modal preview window.</summary>
    public static class PrintHelper
    {
        public static void ShowPrintPreviewDialog(Window owner, XtraReports.UI.XtraReport report)
        {
            if (report.Pages.Count == 0) report.CreateDocument();
            var text = string.Join(Environment.NewLine + Environment.NewLine, report.Pages.Select(p => string.Join(Environment.NewLine, p.Lines)));
            new Window
            {
                Owner = owner,
                Title = report.DisplayName ?? report.Name,
                Width = 800,
                Height = 600,
                Content = new System.Windows.Controls.TextBox { Text = text, IsReadOnly = true, FontFamily = new System.Windows.Media.FontFamily("Consolas"),
                    VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto },
            }.ShowDialog();
        }
    }

    public abstract class TemplatedLink
    {
        /// <summary>The text lines of the linked content.</summary>
        internal abstract IEnumerable<string> GetLines();
    }

    /// <summary>Prints the visible columns and rows of a grid view.</summary>
    public class PrintableControlLink : TemplatedLink
    {
        public PrintableControlLink(Grid.DataViewBase view) { View = view; }
        public Grid.DataViewBase View { get; }

        internal override IEnumerable<string> GetLines() => View.ExportTable().Select(row => string.Join("\t", row.Select(v => Convert.ToString(v))));
    }

    /// <summary>Puts several links into one document between a report header, page headers and page footers.</summary>
    public class CompositeLink
    {
        private readonly List<TemplatedLink> links;

        public CompositeLink(IEnumerable<TemplatedLink> links) { this.links = links.ToList(); }

        public DataTemplate PageHeaderTemplate { get; set; }
        public object PageHeaderData { get; set; }
        public DataTemplate ReportHeaderTemplate { get; set; }
        public object ReportHeaderData { get; set; }
        public DataTemplate PageFooterTemplate { get; set; }
        public object PageFooterData { get; set; }
        public bool Landscape { get; set; }
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        public PrintingSystemBase PrintingSystem { get; } = new XtraPrinting.PrintingSystem();

        private static IEnumerable<string> Lines(object data) =>
            data is string s ? new[] { s } : data is IEnumerable e ? e.Cast<object>().Select(x => Convert.ToString(x)) : data == null ? new string[0] : new[] { data.ToString() };

        public void CreateDocument()
        {
            PrintingSystem.Pages.Clear();
            var page = new Page();
            page.Lines.AddRange(Lines(PageHeaderData));
            page.Lines.AddRange(Lines(ReportHeaderData));
            foreach (var link in links) page.Lines.AddRange(link.GetLines());
            page.Lines.AddRange(Lines(PageFooterData));
            PrintingSystem.Pages.Add(page);
        }

        public void ExportToPdf(string filePath)
        {
            CreateDocument();
            PrintingSystem.ExportToPdf(filePath);
        }
    }
}
