namespace PrilaDex.Common.Interfaces.Entities
{
    public class CardIndexCatalog
    {
    }
}
