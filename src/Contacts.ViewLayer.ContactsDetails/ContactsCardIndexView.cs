using System.Windows.Controls;
using Contacts.Interfaces.Sources;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// The contacts list (navigation "Kontakty"): the rows of the contacts list source.
    /// </summary>
    public class ContactsCardIndexView : UserControl
    {
        public ContactsCardIndexView(IContactsListQueryableSource source)
        {
            Source = source;
            Content = new DataGrid { ItemsSource = source.Query, IsReadOnly = true };
        }

        public IContactsListQueryableSource Source { get; }
    }
}
