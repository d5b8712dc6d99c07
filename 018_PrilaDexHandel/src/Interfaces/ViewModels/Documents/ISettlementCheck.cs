/*
 * Reports whether a document is settled and whether its store side is settled.
 */
namespace PrilaDex.Handel.Interfaces.ViewModels.Documents
{
    public interface ISettlementCheck
    {
        bool IsSettled { get; }
        bool IsStoreSettled { get; }
    }
}
