using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrilaDex.Handel.Interfaces.Services
{
    /// <summary>
    /// Asks the user, as the document attachments do, for the KSeF XML files to import (several may be
    /// chosen) and for the folder that exported invoices are saved in. A cancelled dialog gives no files
    /// and no folder.
    /// </summary>
    public class KsefFileService : IKsefFileService
    {
        public IEnumerable<string> GetFilesPath()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Multiselect = true,
                Filter = "Pliki XML (*.xml)|*.xml|Wszystkie pliki (*.*)|*.*",
                Title = "Import faktur w formacie KSeF"
            };
            return dialog.ShowDialog() == true ? dialog.FileNames : Enumerable.Empty<string>();
        }

        public string GetSavePath()
        {
            using (var dialog = new FolderBrowserDialog { Description = "Folder zapisu faktur w formacie KSeF" })
                return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }
    }
}
