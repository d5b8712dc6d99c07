/*
 * Returned by DictionaryRepository when a dictionary is found; it has no fields.
 */
namespace PrilaDex.Common.Business.Interfaces.Dictionaries.DTO
{
    public class Dictionary
    {
    }
}
