namespace PrilaDex.Subjects.Interfaces.TaxPayer.DTO
{
    /// <summary>
    /// The result of checking one contractor's bank account against the taxpayer registry.
    /// </summary>
    public class BankAccountCheckResponse
    {
        public bool IsError { get; set; }

        public string ErrorMessage { get; set; }
    }
}
