namespace PrilaDex.Common.Business.Interfaces.ContactPersons.DTO
{
    public class ContractorContactPersonDTO
    {
    }
}
