/*
 * Wizard step page that lists per-document results in a ProgresDetails control and keeps running
 * success and failure counts, shown in a WizardDocumentsShowDetails summary. The constructor sizes
 * the list and attaches the summary. Each AddDocument2Progress call then adds one item and updates
 * the counts.
 */
using System.Windows.Forms;
using Symfonia.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.DocumentsSystem;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.UI;

namespace PrilaDex.DocumentsSystem.UI.Controls
{
  public class WizardDocumentsPerformStep : UserControl, IWizardPerformStep, Symfonia.Common.UI.Controls.Interfaces.IUIControl
  {
    ProgresDetails ctrlDetails;
    private TableLayoutPanel tableLayoutPanel1;
    private WizardDocumentsShowDetails _show_details = null;
    private int _success_count = 0;
    private int _failure_count = 0;
    private System.ComponentModel.IContainer components = null;
    public WizardDocumentsPerformStep(int documentsCount)
    {
      InitializeComponent();
      ctrlDetails.SetItemsCount(documentsCount);
      // Overrides the false set in InitializeComponent, so this must stay after that call.
      ctrlDetails.MultiSelect = true;
      _show_details = new WizardDocumentsShowDetails();
      ctrlDetails.InitializeByDetails(_show_details);
    }

    public void AddDocument2Progress(IDocument doc, IResult result)
    {
      string doc_id = "";
      if (doc.Number != null) doc_id = doc.Number.ToString();
      // Status is 0 on error and 1 otherwise. The message is the last UsersInfos entry, or empty
      // when there are none. A null Number gives an empty id.
      ProgressItem item = new ProgressItem(doc_id, result.Error ? 0 : 1, result.UsersInfos.Length > 0 ? result.UsersInfos[result.UsersInfos.Length - 1] : "");
      // Counts change only when the list accepts the item, so they stay in step with the listed
      // rows.
      if (ctrlDetails.AddItem(item))
      {
        if (result.Error) _failure_count++;
        else _success_count++;
        _show_details.PerformedCount = _success_count;
        _show_details.NotPerformedCount = _failure_count;
        this.Refresh();
      }
    }

    public void ShowPerform(string title)
    {
      ctrlDetails.Title = title;
    }

    public void FinishPerform()
    {
    }

    public Control GetControl()
    {
      return this;
    }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    private void InitializeComponent()
    {
      tableLayoutPanel1 = new TableLayoutPanel();
      ctrlDetails = new ProgresDetails();
      tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      tableLayoutPanel1.ColumnCount = 1;
      tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      tableLayoutPanel1.Controls.Add((Control)ctrlDetails, 0, 0);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      tableLayoutPanel1.Margin = new Padding(0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 1;
      tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 74.66666F));
      tableLayoutPanel1.Size = new System.Drawing.Size(589, 300);
      tableLayoutPanel1.TabIndex = 1;
      // 
      // ctrlDetails
      // 
      ctrlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
      ctrlDetails.Location = new System.Drawing.Point(3, 3);
      ctrlDetails.MultiSelect = false;
      ctrlDetails.Name = "ctrlDetails";
      ctrlDetails.Padding = new Padding(3);
      ctrlDetails.Size = new System.Drawing.Size(583, 294);
      ctrlDetails.TabIndex = 0;
      // 
      // WizardDocumentsPerformStep
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(tableLayoutPanel1);
      this.Name = "WizardDocumentsPerformStep";
      this.Size = new System.Drawing.Size(589, 300);
      tableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
