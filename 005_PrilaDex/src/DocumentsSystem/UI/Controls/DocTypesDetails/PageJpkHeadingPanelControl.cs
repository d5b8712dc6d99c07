/*
 * Shows the header of a JpkReport as read-only fields. The binding source fills the form code,
 * system code and period boxes, while UpdateDeclaration fills the submitting-purpose box by hand
 * each time a report is accepted.
 */
using System;
using System.Windows.Forms;
using PrilaDex.Documents;
using PrilaDex.ElectronicTaxDeclarations;
using PrilaDex.ElectronicTaxDeclarations.Declarations.V23_0;

namespace PrilaDex.DocumentsSystem.UI.Controls.DocTypesDetails
{
	public partial class PageJpkHeadingPanelControl : UserControl
	{
		public PageJpkHeadingPanelControl()
		{
			InitializeComponent();
		}

		public IDocument Document
		{
			get { return jpkReportBindingSource.DataSource as JpkReport; }
			set
			{
				// A null or non-JpkReport value is ignored, so the control keeps showing the
				// previous report.
				if (value != null && value is JpkReport)
				{
					jpkReportBindingSource.DataSource = value;
					UpdateDeclaration();
				}
			}
		}

		private void UpdateDeclaration()
		{
			SuspendLayout();

			if (Document is JpkReport declaration)
			{
				// The submitting purpose is not data-bound. Its number is cast to
				// FormSubmittingPurpose and mapped to text, and any other value leaves the box's
				// text as it was.
				switch ((FormSubmittingPurpose)declaration.SubmittingPurpose)
				{
					case FormSubmittingPurpose.Unknown:
						jpkSubmittingPurposeTextBox.Text = String.Empty;
						break;

					case FormSubmittingPurpose.FormAppointment:
						jpkSubmittingPurposeTextBox.Text = "Złożenie informacji";
						break;

					case FormSubmittingPurpose.FormCorrection:
						jpkSubmittingPurposeTextBox.Text = "Korekta informacji";
						break;
				}
			}

			ResumeLayout();
		}
	}
}
