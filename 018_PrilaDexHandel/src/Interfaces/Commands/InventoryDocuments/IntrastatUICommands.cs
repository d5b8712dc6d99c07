/*
 * Provides two Intrastat commands, one for export and one for viewing a document, each a shared
 * static instance behind a get-only property.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.InventoryDocuments
{
    public class IntrastatUICommands
    {
        public static RoutedUICommand ExportIntrastat
        {
            get
            {
                return exportIntrastat;
            }
        }

        public static RoutedUICommand ViewDocument
        {
            get
            {
                return viewDocument;
            }
        }

        private static RoutedUICommand exportIntrastat =
           new RoutedUICommand("Export", "ExportIntrastat", typeof(IntrastatUICommands));

        /// <summary>
        /// The command's Name differs from the property name, so code that looks commands up by
        /// Name must use the constructor string.
        /// </summary>
        private static RoutedUICommand viewDocument =
            new RoutedUICommand("Przeglądaj dokument", "ViewIncorrectlyMigratedDocument", typeof(IntrastatUICommands));
    }
}
