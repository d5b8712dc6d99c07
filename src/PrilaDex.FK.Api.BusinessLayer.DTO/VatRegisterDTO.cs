namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    public class VatRegisterDTO
    {
    }
}
