using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the attachments tab of the offer form. The second argument of each command is its name.
    /// </summary>
    public static class OfferAttachmentUICommands
    {
        public static RoutedUICommand NewAttachmentOfferCommand { get; } = new RoutedUICommand("Nowy załącznik", "NewAttachmentOfferCommand", typeof(OfferAttachmentUICommands));
        public static RoutedUICommand DeleteAttachmentOfferCommand { get; } = new RoutedUICommand("Usuń załącznik", "DeleteAttachmentOfferCommand", typeof(OfferAttachmentUICommands));
        public static RoutedUICommand SaveAttachmentOfferCommand { get; } = new RoutedUICommand("Zapisz załącznik", "SaveAttachmentOfferCommand", typeof(OfferAttachmentUICommands));
        public static RoutedUICommand OpenAttachmentOfferCommand { get; } = new RoutedUICommand("Otwórz załącznik", "OpenAttachmentOfferCommand", typeof(OfferAttachmentUICommands));
    }
}
