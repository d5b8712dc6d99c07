namespace Contacts.BusinessLayer.Model
{
    /// <summary>
    /// A file of an activity.
    /// </summary>
    public class AddFileActivityGeneric
    {
    }
}
