/*
 * Which documents to send, stored as a short: none, all or sale.
 */
namespace PrilaDex.Common.Business.Interfaces.Dictionaries.Enums
{
    public enum DocumentTypesToSend : short
    {
        None = 0,
        All = 1,
        Sale = 2
    }
}
