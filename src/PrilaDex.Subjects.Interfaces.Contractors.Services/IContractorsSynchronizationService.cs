namespace PrilaDex.Subjects.Interfaces.Contractors.Services
{
    public interface IContractorsSynchronizationService
    {
    }
}
