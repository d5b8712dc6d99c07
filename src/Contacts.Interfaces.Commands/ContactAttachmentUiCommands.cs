using System.Windows.Input;

namespace Contacts.Interfaces.Commands
{
    /// <summary>
    /// Commands of the attachments tab of the contact form. The second argument of each command is its name.
    /// </summary>
    public static class ContactAttachmentUiCommands
    {
        public static RoutedUICommand NewAttachmentContactCommand { get; } = new RoutedUICommand("Nowy załącznik", "NewAttachmentContactCommand", typeof(ContactAttachmentUiCommands));
        public static RoutedUICommand DeleteAttachmentContactCommand { get; } = new RoutedUICommand("Usuń załącznik", "DeleteAttachmentContactCommand", typeof(ContactAttachmentUiCommands));
        public static RoutedUICommand SaveAttachmentContactCommand { get; } = new RoutedUICommand("Zapisz załącznik", "SaveAttachmentContactCommand", typeof(ContactAttachmentUiCommands));
        public static RoutedUICommand OpenAttachmentContactCommand { get; } = new RoutedUICommand("Otwórz załącznik", "OpenAttachmentContactCommand", typeof(ContactAttachmentUiCommands));
    }
}
