namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    public class ViesInfoDTO
    {
    }
}
