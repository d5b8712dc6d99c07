namespace PrilaDex.DocumentsSystem.BO
{
    /// <summary>An agreement the document exchange portal holds with a client (ContractorDataDTO.Agreements).</summary>
    public class PoohAgreementDTO
    {
    }
}
