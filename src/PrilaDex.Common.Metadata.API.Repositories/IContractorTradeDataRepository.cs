/*
 * Declares yes-or-no checks of a contractor against the trade data: whether documents refer to it,
 * and whether its NIP, FK id or shortcut is duplicated.
 */
namespace PrilaDex.Common.Metadata.API.Repositories
{
    /// <summary>Checks of a contractor against the trade data.</summary>
    public interface IContractorTradeDataRepository
    {
        bool IsContractorReferencedInDocuments(int contractorId);

        bool IsContractorNipDuplicated(string nip, int contractorId);

        bool IsContractorIdFkDuplicated(string idFk, int contractorId, int contractorKindId);

        bool IsContractorShortcutDuplicated(int contractorId, string shortcut);
    }
}
