namespace PrilaDex.Common.Interfaces.CardIndex
{
    public class CardIndexOperationCommandParam
    {
    }
}
