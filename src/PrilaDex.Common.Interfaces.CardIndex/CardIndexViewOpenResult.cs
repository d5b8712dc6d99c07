namespace PrilaDex.Common.Interfaces.CardIndex
{
    public enum CardIndexViewOpenResult
    {
        Handled,
        NotHandled,
    }
}
