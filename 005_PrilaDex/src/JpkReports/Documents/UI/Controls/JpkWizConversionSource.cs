/*
 * Lets the user pick the folder that holds JPK reports. The text box starts with the folder from
 * settings, Browse replaces it, and AfterWizardNextClicked checks that it exists before the wizard
 * moves on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.JpkReports.Documents.UI.Controls
{
    public partial class JpkWizConversionSource : UserControl
    {        
        public JpkWizConversionSource()
        {
            InitializeComponent();
            InitializeManager();
        }

        private void InitializeManager()
        {            
            textBoxZrodloJpk.Text = GetFolderJpkReports();
        }

        /// <summary>
        /// Pobierz folder z raportami JPK
        /// </summary>
        public string PatchFolder
        {
            // Returns the text untrimmed while validation trims it, so a path with surrounding
            // spaces passes the check but is returned as typed.
            get { return textBoxZrodloJpk.Text; }
        }

        private void buttonZrodloJpk_Click(object sender, EventArgs e)
        {
            try
            {
                openFolder.SelectedPath = textBoxZrodloJpk.Text;
                if (openFolder.ShowDialog() == DialogResult.OK)
                {
                    textBoxZrodloJpk.Text = openFolder.SelectedPath;
                    errProvider.Clear();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        public bool AfterWizardNextClicked()
        {
            bool result = true;
            errProvider.Clear();
            
            // Returns false and marks the text box when the trimmed path is not an existing
            // directory; otherwise it clears the mark.
            if (!Directory.Exists(textBoxZrodloJpk.Text.Trim()))
            {
                errProvider.SetError(textBoxZrodloJpk, "Podany folder nie istnieje.");
                result = false;
            }
            else
                errProvider.SetError(textBoxZrodloJpk, "");

            return result;
        }

        private string GetFolderJpkReports()
        {
            string result = "";

            try
            {
                JpkSettingsService settingsSevice = new JpkSettingsService();
                // A shared JPK path takes precedence over the stored settings, and when the chosen
                // value is empty the default settings' path is used. Any exception keeps the value
                // reached so far, which is an empty string if it came before any assignment.
                if (Tools.CommonDataService.UseJpkPath)
                    result = Tools.CommonDataService.JpkPath;
                else
                    result = settingsSevice.ReadSettings().DocumentsPath;
                if (String.IsNullOrEmpty(result))
                    if (settingsSevice != null)
                        result = settingsSevice.GetDefaultSettings().DocumentsPath;
            }
            catch
            {
            }

            return result;
        }
    }
}
