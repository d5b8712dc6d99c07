namespace PrilaDex.Subjects.Interfaces.Contractors.Repositories
{
    public interface IContractorsRepository
    {
    }
}
