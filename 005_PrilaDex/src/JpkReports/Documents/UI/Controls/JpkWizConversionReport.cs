/*
 * A wizard step that reports how many JPK reports a conversion handled: all imported, imported
 * correctly, and not imported because of an error. A button opens a detailed report. The three
 * counts live only in the labels' text: setters write the number as text and getters parse it
 * back. The caller assigns ReportDetail, and it is read only when the button is clicked. Of the
 * wizard step methods, only GetControl does anything.
 */
using System;
using System.Windows.Forms;

using Symfonia.Common.UI.Controls.Interfaces;
using PrilaDex.UI;

using PrilaDex.ElectronicTaxDeclarations.Documents.UI;
using PrilaDex.DocumentsSystem.UI.Controls;
using PrilaDex.DocumentsSystem;
using Symfonia.Common.Defs;
using PrilaDex.Tools;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    public partial class JpkWizConversionReport : UserControl, IWizardPerformStep
    {
        public string ReportDetail;

        /// <summary>
        /// Before any set, the getter parses the designer's initial text "0" and returns 0.
        /// </summary>
        public int ImportedNo
        {
            set
            {
                lblImportedNo.Text = value.ToString();
            }
            get
            {
                return int.Parse(lblImportedNo.Text);
            }
        }

        public int ImportedOKNo
        {
            set
            {
                lblImportedOKNo.Text = value.ToString();
            }
            get
            {
                return int.Parse(lblImportedOKNo.Text);
            }
        }

        public int ImportedErrorNo
        {
            set
            {
                lblImportedErrorNo.Text = value.ToString();
            }
            get
            {
                return int.Parse(lblImportedErrorNo.Text);
            }
        }

        public JpkWizConversionReport()
        {
            InitializeComponent();
        }

        private void btnShowDetail_Click(object sender, EventArgs e)
        {
            WizConversionReportForm rep = new WizConversionReportForm();
            // Passes whatever ReportDetail holds at click time, which is null if it was never
            // assigned.
            rep.ShowDialog(ReportDetail);
        }

        #region IWizardPerformStep Members

        public Control GetControl()
        {
            // The wizard host embeds this control itself.
            return this;
        }

        public void ShowPerform(string title)
        {

        }

        public void FinishPerform()
        {
        }

        #endregion
    }
}
