/*
 * Shows two counts in a two-row grid, with the caption on the left and the number on the right.
 * The owner pushes the counts in through the write-only PerformedCount and NotPerformedCount
 * properties, and both labels read 0 until then.
 */
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Summary panel of a documents wizard's perform step: how many documents were processed and
    /// how many were not.
    /// </summary>
    public class WizardDocumentsShowDetails : UserControl
    {
        private readonly Label lblPerformedCount;
        private readonly Label lblNotPerformedCount;

        public WizardDocumentsShowDetails()
        {
            // A fixed 54-pixel strip docked to the top: the rows split it in half and the columns
            // split it 75 to 25, so each count sits in the narrow right column.
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, RowCount = 2, Dock = DockStyle.Top, Height = 54 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            // Right-anchored so that numbers of different widths line up at the right edge.
            lblPerformedCount = new Label { Anchor = AnchorStyles.Right, AutoSize = true, Text = "0" };
            lblNotPerformedCount = new Label { Anchor = AnchorStyles.Right, AutoSize = true, Text = "0" };
            table.Controls.Add(new Label { Anchor = AnchorStyles.Left, AutoSize = true, Text = "Wykonano:" }, 0, 0);
            table.Controls.Add(lblPerformedCount, 1, 0);
            table.Controls.Add(new Label { Anchor = AnchorStyles.Left, AutoSize = true, Text = "Nie wykonano:" }, 0, 1);
            table.Controls.Add(lblNotPerformedCount, 1, 1);
            Controls.Add(table);
            Name = "WizardDocumentsShowDetails";
        }

        public int PerformedCount
        {
            // The count is kept only as the label text, so there is no getter to read it back.
            set { lblPerformedCount.Text = $@"{value}"; }
        }

        public int NotPerformedCount
        {
            set { lblNotPerformedCount.Text = $@"{value}"; }
        }
    }
}
