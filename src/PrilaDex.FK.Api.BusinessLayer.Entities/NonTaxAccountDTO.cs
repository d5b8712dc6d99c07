namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    public class NonTaxAccountDTO
    {
    }
}
