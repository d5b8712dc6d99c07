namespace PrilaDex.Common.Business.Infrastructure.Dictionaries.Repositories
{
    /// <summary>
    /// Repository of the elements of the user's own (custom) dictionaries, handed to the interest
    /// settings service by the container.
    /// </summary>
    public class CustomDictionaryElementsRepository
    {
    }
}
