namespace PrilaDex.Company.Interfaces.DTO
{
    /// <summary>
    /// A currency of the company's currency list.
    /// </summary>
    public class Currency
    {
        public int Id { get; set; }

        /// <summary>Identifies the built-in currencies (PLN, EUR) whatever their code.</summary>
        public System.Guid GuidId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }
    }
}
