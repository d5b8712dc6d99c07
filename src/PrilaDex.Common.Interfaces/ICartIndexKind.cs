namespace PrilaDex.Common.Interfaces
{
    public interface ICartIndexKind
    {
    }
}
