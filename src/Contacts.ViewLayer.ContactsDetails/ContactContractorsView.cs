using System.Windows.Controls;

namespace Contacts.ViewLayer.ContactsDetails
{
    /// <summary>
    /// The contacts tab ("Kont&amp;akty") of the trade program's contractor form; the trade program creates it by its type.
    /// </summary>
    public class ContactContractorsView : UserControl
    {
    }
}
