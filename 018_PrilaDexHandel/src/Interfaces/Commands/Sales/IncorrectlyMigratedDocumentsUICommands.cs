/*
 * Exposes one routed command for opening a document from the incorrectly migrated documents list;
 * the static field creates it once, so every reference shares the instance.
 */
using System.Windows.Input;

namespace PrilaDex.Handel.Interfaces.Commands.Sales
{
    public static class IncorrectlyMigratedDocumentsUICommands
    {
        private static RoutedUICommand viewIncorrectlyMigratedDocument = new RoutedUICommand("Przeglądaj błędny dokument z Symfonii 2.0", "ViewIncorrectlyMigratedDocument", typeof(IncorrectlyMigratedDocumentsUICommands));
        public static RoutedUICommand ViewIncorrectlyMigratedDocument => viewIncorrectlyMigratedDocument;
    }
}
