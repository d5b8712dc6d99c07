namespace PrilaDex.FK.Api.Interfaces.DTO
{
    public class DeclarationPatternFieldDTO
    {
    }
}
