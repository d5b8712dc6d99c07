/*
 * Styles a worker lookup editor so that inactive workers stay visible but cannot be chosen.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using PrilaDex.Manufacturing.Core.Business;
using PrilaDex.Manufacturing.Core.Models;
using System;
using System.Drawing;
using System.Linq;


namespace PrilaDex.Manufacturing.Core.Services
{
    public static class WorkerService
    {
        /// <summary>
        /// Wyświetl listę aktywnych/nieaktywnych pracowników w kontroli wyboru pracownika.
        /// </summary>
        public static void DisplayStylesWorkerList(RepositoryItemLookUpEdit repositoryItemLookUpEdit)
        {
            // Nothing happens unless the editor's data source is an XPCollection of
            // ProductionWorker; any other source is left untouched.
            if (repositoryItemLookUpEdit.DataSource is DevExpress.Xpo.XPCollection<ProductionWorker> sourceWorkers)
            {
                // Sorting IsActive descending puts active workers (true) before inactive ones, and
                // each group is sorted by name; for example, active Zoe comes before inactive
                // Adam.
                sourceWorkers.Sorting = new DevExpress.Xpo.SortingCollection(new DevExpress.Xpo.SortProperty("IsActive", DevExpress.Xpo.DB.SortingDirection.Descending),
                                                                             new DevExpress.Xpo.SortProperty("Name", DevExpress.Xpo.DB.SortingDirection.Ascending));

                repositoryItemLookUpEdit.DataSource = sourceWorkers;

                // Handlers are attached on every call, so calling this twice on one editor adds
                // them twice. The cast with as assumes every row is a ProductionWorker.
                repositoryItemLookUpEdit.CustomDrawCell += (sender, e) =>
                {
                    if (!(e.Row as ProductionWorker).IsActive)
                    {
                        e.Appearance.FontStyleDelta = FontStyle.Italic;
                        e.Appearance.ForeColor = Color.Gray;
                    }
                };

                repositoryItemLookUpEdit.EditValueChanging += (sender, e) =>
                {
                    // (int)e.NewValue unboxes the new value, which throws if the editor is cleared
                    // to null or holds a non-int key. A value with no matching worker is allowed
                    // through, and only a matching inactive worker cancels the change and shows
                    // the message box.
                    var selectedWorker = sourceWorkers.Where(worker => worker.ID == (int)e.NewValue);
                    if (selectedWorker.Count() > 0 && !selectedWorker.FirstOrDefault().IsActive)
                    {
                        e.Cancel = true;
                        XtraMessageBox.Show("Nie można zamienić na nieaktywnego pracownika.", "Błąd zamiany pracownika",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                };
            }


        }
    }
}
