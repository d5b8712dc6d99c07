using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
    /// <summary>
    /// Summary panel of the files-receiving progress: one row per document type with the number of
    /// files received as that type, then the number of errors.
    /// </summary>
    public class FileProgressShowDetails : UserControl
    {
        private readonly TableLayoutPanel table;

        public FileProgressShowDetails()
        {
            table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            Controls.Add(table);
            Name = "FileProgressShowDetails";
        }

        /// <summary>Rebuilds the rows from the counts per document type guid and the error count.</summary>
        public void SetCountValues(Dictionary<Guid, int> counter, int errors)
        {
            table.SuspendLayout();
            table.Controls.Clear();
            table.RowStyles.Clear();
            int row = 0;
            foreach (KeyValuePair<Guid, int> pair in counter)
            {
                IDocumentsType type;
                string name = FDocumentsTypes.GetDocumentsType(new CIdentifier(pair.Key), out type).Error || type == null
                    ? pair.Key.ToString()
                    : type.Name;
                AddRow(row++, name + ":", pair.Value);
            }
            AddRow(row++, "Błędy:", errors);
            table.RowCount = row;
            table.ResumeLayout();
        }

        private void AddRow(int row, string caption, int count)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            table.Controls.Add(new Label { Anchor = AnchorStyles.Left, AutoSize = true, Text = caption }, 0, row);
            table.Controls.Add(new Label { Anchor = AnchorStyles.Right, AutoSize = true, Text = $@"{count}" }, 1, row);
        }
    }
}
