namespace PrilaDex.Common.Interfaces.CardIndex
{
    public static class CardIndexControl
    {
    }
}
