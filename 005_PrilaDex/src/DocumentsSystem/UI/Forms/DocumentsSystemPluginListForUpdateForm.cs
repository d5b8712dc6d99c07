/*
 * Sorts the module's plugins into three lists: ones to install or upgrade, which can be checked,
 * ones already current, and ones that cannot be updated. The caller first passes the plugins to
 * SetData, which fills the lists, hides empty sections and says whether the dialog is worth
 * showing. After the dialog closes, GetSelected reads the checked rows back through each row's
 * Tag. The Execute button is enabled only while at least one row is checked.
 */
using System;
using System.Collections.Generic;

using PrilaDex.DocumentsSystem.Services;
using PrilaDex.UI.Forms;
using PrilaDex.UI.Presentation;
using System.Windows.Forms;

namespace PrilaDex.DocumentsSystem.UI.Forms
{
    /// <summary>
    /// Widok listy pluginów modułu do aktualizacji
    /// </summary>
    public partial class DocumentsSystemPluginListForUpdateForm : FormWithHelpCtrl
    {
        /// <summary>
        /// Tworzy nową instację klasy
        /// </summary>
        public DocumentsSystemPluginListForUpdateForm()
        {
            InitializeComponent();
            this.HelpProvider.SetHelpKeyword(this, "176248");
        }

        #region Dane

        /// <summary>
        /// Ustawia dane pluginów modułu
        /// </summary>
        /// <param name="plugins">pluginy modułu</param>
        /// <returns>true jeśli możliwy jest dalszy ciąg (wykonanie)</returns>
        internal bool SetData(ICollection<InstalledPlugin> plugins)
        {
            // All three lists are cleared first, so calling SetData again rebuilds them instead of
            // appending to them.
            elvToInstall.Items.Clear();
            elvActual.Items.Clear();
            elvNot.Items.Clear();

            // Execute stays disabled until the ItemChecked handler sees a checked row.
            btnExecute.Enabled = false;

            bool ret = true;
            bool dodatkowePokazywane = false;

            // A null collection acts like an empty one: every list stays empty and the method
            // returns false.
            if (plugins != null)
            {
                foreach (InstalledPlugin ip in plugins)
                {
                    //Do instalacji, jeśli brak instalacji, albo da się aktualizować
                    if (ip.InstalledVersion == null || ip.CanUpgrade)
                    {
                        // The first column is left blank because it sits under the narrow checkbox
                        // column. Tag keeps the plugin so that GetSelected can map checked rows
                        // back to plugins.
                        ListViewItem item = new ListViewItem("");
                        item.Tag = ip;
                        item.SubItems.Add(ip.Name);
                        if (ip.InstalledVersion == null)
                        {
                            // A plugin with no installed version shows "brak" in the
                            // installed-version column.
                            item.SubItems.Add("brak");
                        }
                        else
                        {
                            item.SubItems.Add(ip.InstalledVersion.CurrentVersion.ToString());
                        }
                        item.SubItems.Add(ip.Plugin.CurrentVersion.CurrentVersion.ToString());
                        elvToInstall.Items.Add(item);
                    }
                    else if (ip.InstalledVersion.Equals(ip.Plugin.CurrentVersion))
                    {
                        // This branch runs only for installed plugins that cannot upgrade. An
                        // installed version equal to the loaded one means the plugin is current.
                        ListViewItem item = new ListViewItem(ip.Name);
                        item.SubItems.Add(ip.InstalledVersion.CurrentVersion.ToString());
                        item.SubItems.Add(ip.Plugin.CurrentVersion.CurrentVersion.ToString());
                        elvActual.Items.Add(item);

                    }
                    else
                    {
                        // The plugin is installed, cannot upgrade and differs from the loaded
                        // version, so it goes to the not-updatable list.
                        ListViewItem item = new ListViewItem(ip.Name);
                        item.SubItems.Add(ip.InstalledVersion.CurrentVersion.ToString());
                        item.SubItems.Add(ip.Plugin.CurrentVersion.CurrentVersion.ToString());
                        elvNot.Items.Add(item);
                    }
                }
            }

            // With nothing to install, rows 0 and 1 (label and list) collapse, Cancel becomes OK
            // and Execute is hidden. The dialog then only informs.
            if (elvToInstall.Items.Count == 0)
            {// nie ma nic do instalowania
                tlpPlugins.RowStyles[0].Height = 0;
                tlpPlugins.RowStyles[1].Height = 0;
                btnCancel.Text = "OK";
                btnExecute.Visible = false;
                ret = false; // niema co zrobić
            }

            if (elvActual.Items.Count == 0)
            {
                // A height of zero collapses both the label row and the list row. The remaining
                // percent rows share the freed space. For example, if only the current list has
                // items, row 3 takes all of it.
                tlpPlugins.RowStyles[2].Height = 0;
                tlpPlugins.RowStyles[3].Height = 0;
            }
            else
            {
                dodatkowePokazywane = true;
            }

            if (elvNot.Items.Count == 0)
            {
                tlpPlugins.RowStyles[4].Height = 0;
                tlpPlugins.RowStyles[5].Height = 0;
            }
            else
            {
                dodatkowePokazywane = true;
            }

            // The result is false only when all three lists are empty. It is true if there is
            // something to install or any informational list to show.
            if (ret | dodatkowePokazywane)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Daje listę zaznaczonych pluginów
        /// </summary>
        /// <returns>zaznaczone pluginy</returns>
        internal ICollection<InstalledPlugin> GetSelected()
        {
            List<InstalledPlugin> enableds = new List<InstalledPlugin>();

            // Only Execute carries DialogResult.OK, so closing through Cancel (or the relabelled
            // OK) yields an empty list.
            if (this.DialogResult == DialogResult.OK)
            {
                foreach (ListViewItem item in elvToInstall.CheckedItems)
                {
                    InstalledPlugin plug = item.Tag as InstalledPlugin;
                    // The `as` cast skips any checked row whose Tag is not a plugin.
                    if (plug != null)
                    {
                        enableds.Add(plug);
                    }
                }
            }

            return enableds;
        }


        #endregion

        #region Prezentacja
        /// <summary>
        /// Prezentuje okno i formantki w nim zawarte.
        /// </summary>
        private void DocumentsSystemPluginListForUpdateForm_Load(object sender, EventArgs e)
        {
            // Applies the configured presentation kinds to the form, title, logo label, main
            // layout and panels when the form loads.
            ControlPresentationManager.PerformSimplePresentation(this, SpecificAppElementKind.KindOf_DocumentsSystemPluginListForUpdateForm);
            ControlPresentationManager.PerformSimplePresentation(lblTitle, SpecificAppElementKind.KindOf_DocumentsSystemPluginListForUpdateForm_Title);
            ControlPresentationManager.PerformSimplePresentation(lblLogoSecurity, SpecificAppElementKind.KindOf_DocumentsSystemPluginListForUpdateForm_LogoSecurity);
            ControlPresentationManager.PerformSimplePresentation(tlpMain, SpecificAppElementKind.KindOf_DocumentsSystemPluginListForUpdateForm_TableLayoutMain);
            ControlPresentationManager.PerformSimplePresentation(pnlToInstall, SpecificAppElementKind.KindOf_Panel);
            ControlPresentationManager.PerformSimplePresentation(pnlButtons, SpecificAppElementKind.KindOf_Panel);
            ControlPresentationManager.PerformSimplePresentation(tlpPlugins, SpecificAppElementKind.KindOf_Panel);
            ControlPresentationManager.PerformSimplePresentation(pnlActual, SpecificAppElementKind.KindOf_Panel);
           
        }
        #endregion Prezentacja

        private void elvPlugins_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Recomputed on every check change.
            btnExecute.Enabled = (elvToInstall.CheckedItems.Count > 0);
        }
    }
}
