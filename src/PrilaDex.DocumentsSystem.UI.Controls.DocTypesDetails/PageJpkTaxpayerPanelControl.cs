/*
 * A read-only group box with two rows, NIP and name, whose text boxes are bound through one
 * BindingSource to the TaxPayerNip and TaxPayerName properties of a JpkReport. The binding source
 * starts with the JpkReport type as its data source, so the bindings can be made before any report
 * exists. Setting Document then swaps in the report object, and the boxes show its values.
 */
using System.Windows.Forms;
using PrilaDex.Documents;

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
    /// <summary>
    /// Taxpayer part of a JPK report's details page: the taxpayer's NIP and name, bound to the
    /// report like the heading panel beside it.
    /// </summary>
    public class PageJpkTaxpayerPanelControl : UserControl
    {
        private readonly BindingSource jpkReportBindingSource;

        public PageJpkTaxpayerPanelControl()
        {
            // Binding to the type gives the source the report's properties with no item, so the
            // boxes stay empty until a report is set.
            jpkReportBindingSource = new BindingSource { DataSource = typeof(JpkReport) };
            GroupBox group = new GroupBox { Text = "Podatnik", Dock = DockStyle.Fill };
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, Dock = DockStyle.Fill };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            TextBox nip = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            // The last argument turns on formatting, so values are converted for display in the
            // box.
            nip.DataBindings.Add(new Binding("Text", jpkReportBindingSource, "TaxPayerNip", true));
            TextBox name = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            name.DataBindings.Add(new Binding("Text", jpkReportBindingSource, "TaxPayerName", true));
            table.Controls.Add(new Label { Anchor = AnchorStyles.Left, AutoSize = true, Text = "NIP:" }, 0, 0);
            table.Controls.Add(nip, 1, 0);
            table.Controls.Add(new Label { Anchor = AnchorStyles.Left, AutoSize = true, Text = "Nazwa:" }, 0, 1);
            table.Controls.Add(name, 1, 1);
            group.Controls.Add(table);
            Controls.Add(group);
            Height = 80;
            Name = "PageJpkTaxpayerPanelControl";
        }

        public IDocument Document
        {
            // Null while the data source is still the type rather than a report.
            get { return jpkReportBindingSource.DataSource as JpkReport; }
            // A null value leaves the report set earlier bound and shown.
            set
            {
                // Anything that is not a JpkReport is ignored, as in the heading panel.
                if (value != null && value is JpkReport)
                    jpkReportBindingSource.DataSource = value;
            }
        }
    }
}
