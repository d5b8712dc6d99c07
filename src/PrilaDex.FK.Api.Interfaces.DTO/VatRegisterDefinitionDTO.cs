namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>Definition of a VAT register.</summary>
    public class VatRegisterDefinitionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
