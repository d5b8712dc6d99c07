/*
 * Both public methods hand a filter and a default extension to Ask. Ask shows the save dialog and,
 * for a file that already exists, probes it by opening it read-write with no sharing and closing
 * it at once. An IOException or UnauthorizedAccessException from that probe becomes an error
 * message and a null result.
 */
using System;
using System.IO;
using Microsoft.Win32;
using PrilaDex.Common.Interfaces;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Asks where to save an export of a list (Excel or PDF). A file that exists and cannot be
    /// written (open in another program) is refused with a message. Returns null when nothing is chosen.
    /// </summary>
    public static class ExportDataHelper
    {
        public static string GetSavePath(IShowMessage showMessage, string fileName = "") =>
            Ask(showMessage, "Skoroszyt programu Excel (*.xlsx)|*.xlsx", ".xlsx", fileName);

        public static string GetSavePathPdf(IShowMessage showMessage, string fileName = "") =>
            Ask(showMessage, "Dokument PDF (*.pdf)|*.pdf", ".pdf", fileName);

        private static string Ask(IShowMessage showMessage, string filter, string extension, string fileName)
        {
            var dialog = new SaveFileDialog
            {
                Filter = filter,
                DefaultExt = extension,
                AddExtension = true,
                OverwritePrompt = true,
                FileName = fileName ?? string.Empty,
            };
            // ShowDialog returns bool?, so cancelling or closing the dialog (false or null) both
            // give null here.
            if (dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName))
                return null;

            if (File.Exists(dialog.FileName))
            {
                try
                {
                    // FileShare.None makes the open fail while any other process holds the file;
                    // the empty using releases the handle before the caller writes.
                    using (File.Open(dialog.FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
                }
                catch (IOException)
                {
                    // With a null showMessage the refusal is silent, but null is still returned.
                    showMessage?.ShowError("Plik " + dialog.FileName + " jest otwarty w innym programie. Zamknij go i spróbuj ponownie.");
                    return null;
                }
                catch (UnauthorizedAccessException)
                {
                    showMessage?.ShowError("Brak uprawnień do zapisu pliku " + dialog.FileName + ".");
                    return null;
                }
            }
            return dialog.FileName;
        }
    }
}
