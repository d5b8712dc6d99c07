namespace PrilaDex.OnlineLicencing.Interfaces.Entities
{
    public interface IOperationIdFromStringDecoder
    {
    }
}
