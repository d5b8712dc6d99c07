namespace PrilaDex.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// A row of the contractors card index; the type that the contractors' catalogs are kept for.
    /// </summary>
    public class ContractorsCardIndexDTO
    {
    }
}
