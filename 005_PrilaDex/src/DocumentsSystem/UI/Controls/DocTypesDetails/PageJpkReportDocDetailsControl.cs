/*
 * Puts the report, heading and taxpayer panels into the rows of one table and hands each the same
 * JpkReport through Document. It also gives the report panel a callback that stores a new
 * hyperlink, saves the document and logs the change in its history.
 */
using System;
using System.Windows.Forms;
using Symfonia.Common.Defs;
using PrilaDex.Documents;
using PrilaDex.Documents.Services;
using PrilaDex.DocumentsSystem;
using PrilaDex.ElectronicTaxDeclarations.Declarations.V23_0;
using PrilaDex.Defs;

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
	public partial class PageJpkReportDocDetailsControl : UserControl, IDocumentControl
	{
		private bool isDocumentChanged = false;
		private PageJpkReportPanelControl reportPanelControl;
		private PageJpkHeadingPanelControl headingPanelControl;
		private PageJpkTaxpayerPanelControl taxpayerPanelControl;

		public PageJpkReportDocDetailsControl()
		{
			InitializeComponent();
			// The report panel calls changeHyperLink with a new path, so the save and history
			// logging happen here rather than in the panel.
			reportPanelControl = new PageJpkReportPanelControl(changeHyperLink);
			reportPanelControl.Dock = DockStyle.Fill;

			headingPanelControl = new PageJpkHeadingPanelControl();
			headingPanelControl.Dock = DockStyle.Fill;

			taxpayerPanelControl = new PageJpkTaxpayerPanelControl();
			taxpayerPanelControl.Dock = DockStyle.Top;
			
			SuspendLayout();
			
			// Row 0 is fixed at 305 px and row 1 at 148 px. Row 2 auto-sizes, which is why the
			// taxpayer panel docks to the top instead of filling.
			tableLayoutPanel1.Controls.Add(reportPanelControl, 0, 0);
			tableLayoutPanel1.Controls.Add(headingPanelControl, 0, 1);
			tableLayoutPanel1.Controls.Add(taxpayerPanelControl, 0, 2);
			
			ResumeLayout(false);
		}

		private void changeHyperLink(string path)
		{
			// The Document getter uses "as", so this is null when no JpkReport is bound.
			var declaration = (JpkReport)Document;

			if (declaration == null)
				return;

			declaration.HyperLink = path;
			// The report is saved before the history entry for its Id is written.
			CResult.Verify(FDocuments.SaveDocument(this.Document));
			CResult.Verify(PrilaDex.Documents.FDocumentsHistory.LogOnDocumentOperation(declaration.Id,
				DocumentHistoryLabels.JpkHyperLinkChanged, DocumentsHierarchy.OperationTypes.JpkHyperLinkChanged.Id));
		}

		public IDocument Document
		{
			get { return jpkReportBindingSource.DataSource as JpkReport; }
			set
			{
				if (value != null && value is JpkReport)
				{
					// The assignments run right to left: taxpayer, heading, report, then this
					// binding source. The heading setter refreshes its purpose text.
					jpkReportBindingSource.DataSource = reportPanelControl.Document = headingPanelControl.Document = taxpayerPanelControl.Document = value;
				}
			}
		}

		public System.Windows.Forms.Control DocumentControl
		{
			get { return this; }
		}

		public System.Drawing.Size MinimalRequiredSize
		{
			get { return new System.Drawing.Size(600, 360); }
		}

		public event EventHandler<DocumentChangedEventArgs> DocumentChanged;

		public void ForceDocumentChanged()
		{
			isDocumentChanged = true;
			// The event carries the currently bound report. Nothing is raised when there are no
			// subscribers.
			if (DocumentChanged != null) DocumentChanged(this, new DocumentChangedEventArgs(Document));
		}

		public IResult SavingValidate()
		{
			CResult result = new CResult("SavingValidate");
			try
			{
				// Validate is the inherited container method. A false result, or any exception, is
				// gathered into the result instead of being thrown.
				if (!Validate())
				{
					result.Add(new System.Exception("Dokument zawiera błędy."));
				}
			}
			catch (Exception exc)
			{
				result.Add(exc);
			}
			return result;
		}

		public void SetDocumentUnchanged()
		{
			// Only clears the flag set by ForceDocumentChanged and raises no event.
			if (isDocumentChanged)
			{
				isDocumentChanged = false;
			}
		}
	}
}
