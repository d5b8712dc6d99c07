/*
 * Kinds of contact detail, numbered explicitly from 1 to 5.
 */
namespace PrilaDex.Common.Business.Interfaces.ContactPersons.Enums
{
    public enum ContactDetailType
    {
        BusinessPhone = 1,
        PrivatePhone = 2,
        Email = 3,
        Fax = 4,
        Other = 5
    }
}
