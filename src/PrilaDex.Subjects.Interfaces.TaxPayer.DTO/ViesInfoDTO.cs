namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// The answer of the EU VAT number check (VIES): whether the number is active and the data
    /// registered for it.
    /// </summary>
    public class ViesInfoDTO
    {
        public bool Valid { get; set; }

        public string RegisteredData { get; set; }
    }
}
